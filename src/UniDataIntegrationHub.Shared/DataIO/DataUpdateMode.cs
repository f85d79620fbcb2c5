namespace UniDataIntegrationHub.Shared.DataIO
{
    /// <summary>
    /// Enumeration for data update modes.
    /// </summary>
    public enum DataUpdateMode
    {
        /// <summary>
        /// No action mode is set to be operated.
        /// </summary>
        None,

        /// <summary>
        /// Data update mode: read only (the data will not be written to IO        ).
        /// </summary>
        Read,

        /// <summary>
        /// Data update mode: write only (the data will not be read from IO        ).
        /// </summary>
        Write,

        /// <summary>
        /// Data update mode: write first and then read.
        /// </summary>
        WriteThenRead,

        /// <summary>
        /// Data update mode: read first and write (read will occurr before write phyisical operation).
        /// </summary>
        ReadThenWrite,

        /// <summary>
        /// Data update mode: customer should provide the operation implementation (read or write or both).
        /// </summary>
        Custom
    }
}
