using UniDataIntegrationHub.Shared.Base;
using UniDataIntegrationHub.Shared.DataAcquisitionPool;

namespace UniDataIntegrationHub.Shared.DataIO
{
    /// <summary>
    /// Represents information about a data input/output operation.
    /// </summary>
    public class DataIOInfo : EntityBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataIOInfo"/> class.
        /// </summary>
        public DataIOInfo()
        {
            // AllowWrite and ReadOnly are independent flags. ReadOnly starts false, and setting it
            // true leaves AllowWrite true unless that is cleared as well.
            AllowWrite = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this data IO object is read-only.
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to allow write operations.
        /// </summary>
        public bool AllowWrite { get; set; }
    }
}
