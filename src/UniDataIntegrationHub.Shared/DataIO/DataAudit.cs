namespace UniDataIntegrationHub.Shared.DataIO
{
    /// <summary>
    /// Represents audit information for data, including max, min, and default values.
    /// </summary>
    public class DataAudit
    {
        /// <summary>
        /// Gets or sets the maximum value of the data.
        /// </summary>
        public double MaxValue { get; set; }

        /// <summary>
        /// Gets or sets the minimum value of the data.
        /// </summary>
        public double MinValue { get; set; }

        /// <summary>
        /// Gets or sets the default value of the data.
        /// </summary>
        public double DefaultValue { get; set; }
    }
}
