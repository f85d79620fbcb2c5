using System;
using UniDataIntegrationHub.Shared.Base;

namespace UniDataIntegrationHub.Shared.DataIO
{
    /// <summary>
    /// Represents a data entry with properties for managing read and write operations.
    /// </summary>
    public class DataEntry : EntityBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataEntry"/> class.
        /// </summary>
        public DataEntry()
        {
            // The factor starts at 1 instead of the double default of 0.
            ScaleFactor = 1;
            // Read is chosen over None (0), so a new entry reads without writing.
            // DataOperationType is not set here and stays None. Interval stays 0, Read and Write
            // stay null, and LastUpdateTime stays DateTime.MinValue until assigned.
            DataUpdateMode = DataUpdateMode.Read;
        }

        /// <summary>
        /// Gets or sets the interval for data operation in milliseconds.
        /// </summary>
        public double Interval { get; set; }


        /// <summary>
        /// Gets or sets the Name of DataIOInfo.
        /// </summary>
        public string DataIOName { get; set; }

        /// <summary>
        /// Gets or sets the method and parameters for read operation.
        /// </summary>
        public MethodParameters Read { get; set; }

        /// <summary>
        /// Gets or sets the method and parameters for write operation.
        /// </summary>
        public MethodParameters Write { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this data IO object is actived.
        /// </summary>
        public bool IsActiveReceiver { get; set; }

        /// <summary>
        /// Gets or sets the type of data operation.
        /// </summary>
        public DataOperationType DataOperationType { get; set; }

        /// <summary>
        /// Gets or sets the mode of data update.
        /// </summary>
        public DataUpdateMode DataUpdateMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this data IO object is using asynchrous API.
        /// </summary>
        public bool IsAsync { get; set; }


        /// <summary>
        /// Gets or sets the ScaleFactor of the data IO object.
        /// </summary>
        public double ScaleFactor { get; set; }

        /// <summary>
        /// Gets or sets the TransformationRegistry which will be used in the data transformation process.
        /// </summary>
        public string TransformationRegistry { get; set; }

        /// <summary>
        /// Last Update Time with a new value after update or create.
        /// </summary>
        public DateTime LastUpdateTime { get; set; }
    }
}
