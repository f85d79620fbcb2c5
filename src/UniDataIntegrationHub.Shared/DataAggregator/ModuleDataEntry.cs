using System.Collections.Generic;
using System.Linq;
using UniDataIntegrationHub.Shared.Base;
using UniDataIntegrationHub.Shared.DataIO;

namespace UniDataIntegrationHub.Shared.DataAggregator
{
    /// <summary>
    /// Represents a data entry within a module, encapsulating information related to data points and their access mode.
    /// </summary>
    public class ModuleDataEntry : EntityBase
    {
        /// <summary>
        /// Gets or sets the list of data points associated with this entry.
        /// </summary>
        public List<ModuleDataPointEntry> ModuleDataPointEntries { get; set; }

        /// <summary>
        /// Access Mode that specifies how this data entry can be accessed or modified.
        /// </summary>
        public DataPositionType DataPositionType { get; set; }

        // Going to save the SubName and Subunit to avoid the the query on the ModuleDataPointEntries on the Monuting view from the first data point having value. 
        private string subname;

        /// <summary>
        /// Gets the subname associated with this data entry which ussally is the property name designer on Mounting view.
        /// </summary>
        public string SubName
        {
            get
            {
                // A null, empty or whitespace-only stored value counts as unset, so the fallback
                // applies.
                if (string.IsNullOrWhiteSpace(subname))
                {
                    // Falls back to the first point entry's Name. The result is null when the list
                    // is null or empty, or when its first element is null.
                    return ModuleDataPointEntries?.FirstOrDefault()?.Name;
                }
                else
                    return subname;
            }
            set
            {
                // Assigning null or blank does not clear the name; it re-enables the fallback to
                // the first point entry.
                subname = value;
            }
        }
         

        /// <summary>
        /// Backing field for SubUnit; blank means derive the unit from the point entries.
        /// </summary>
        private string subunit;

        /// <summary>
        /// Gets the sub-unit associated with this data entry, used for detailed data representation.
        /// </summary>
        public string SubUnit
        {
            get
            {
                if (string.IsNullOrWhiteSpace(subunit))
                {
                    // Same fallback as SubName, using the first point entry's Unit. The result is
                    // null when there is no first entry.
                    return ModuleDataPointEntries?.FirstOrDefault()?.Unit;
                }
                else
                    return subunit;
            }
            set
            {
                subunit = value;
            }
        }

        /// <summary>
        /// Indicates whether data entries with zero value should be skipped when this data entry is operated or confirmed
        /// </summary>
        public bool SkipOnZero { get; set; }

        /// <summary>
        /// Indicates whether this data entry is visible on the Monting view
        /// </summary>
        public bool Visible { get; set; }
    }
}
