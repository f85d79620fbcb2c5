namespace UniDataIntegrationHub.Shared.DataIO
{
    /// <summary>
    /// Enumeration for data operation types.
    /// </summary>
    public enum DataOperationType
    {

        /// <summary>
        /// No value is set to be operated.
        /// </summary>
        None,

        /// <summary>
        /// Read operation.
        /// </summary>
        Read,

        /// <summary>
        /// Write operation.
        /// </summary>
        Write,

        /// <summary>
        /// Read and write operation.
        /// </summary>
        ReadWrite,

        /// <summary>
        /// Other operation.
        /// </summary>
        Other,

    }
}
