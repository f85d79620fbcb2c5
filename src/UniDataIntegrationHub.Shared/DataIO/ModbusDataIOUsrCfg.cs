/*
 * User settings for a Modbus data IO, holding the protocol name.
 */
namespace UniDataIntegrationHub.Shared.DataIO
{
    public class ModbusDataIOUsrCfg
    {
        public string ProtocolName { get; set; }
    }
}
