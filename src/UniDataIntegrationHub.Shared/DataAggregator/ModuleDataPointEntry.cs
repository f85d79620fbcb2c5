/*
 * Holds one named, typed parameter of a module data entry, with its default value, range, unit and
 * send strategy.
 */
using System;

namespace UniDataIntegrationHub.Shared.DataAggregator
{
    public class ModuleDataPointEntry
    {

        public ModuleDataPointEntry()
        {
            MaxValue = double.MaxValue;
            MinValue = double.MinValue;
            // The suffix is the millisecond part of the current time, 0 to 999, giving for example
            // ParameterName427.
            Name = "ParameterName" + DateTime.Now.Millisecond.ToString();
            IsExplicitParameter = true;
        }


        public string Name { get; set; }

        public string DataPointName { get; set; }

        public string Type { get; set; }

        public object Defvalue { get; set; }

        public double MaxValue { get; set; }
        public double MinValue { get; set; }

        public string Unit { get; set; }

        public bool IsExplicitParameter { get; set; }

        public SendStrategy SendStrategy { get; set; } 
    }
}
