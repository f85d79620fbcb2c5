/*
 * Settings for collecting one Modbus value: device, channel and address, collection interval,
 * unit, active flag and upper and lower thresholds.
 */
using System;
using UniDataIntegrationHub.Shared.Base;

namespace UniDataIntegrationHub.Shared
{
    public class ModbusDataSettings : EntityBase
    {
        public TimeSpan CollectionFrequency { get; set; }
        public string Unit { get; set; }
        public bool IsActive { get; set; }
        public double UpperThreshold { get; set; }
        public double LowerThreshold { get; set; }
        public int DeviceId { get; set; }
        public int ChannelNumber { get; set; }
        public int Address { get; set; }
    }
}
