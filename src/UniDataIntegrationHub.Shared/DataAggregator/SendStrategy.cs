namespace UniDataIntegrationHub.Shared.DataAggregator
{
    /// <summary>
    /// None is 0, so a strategy that is never assigned means no value is sent.
    /// </summary>
    public enum SendStrategy
    {
        /// <summary>
        /// No value should be sent
        /// </summary>
        None,

        /// <summary>
        /// Match the DataPoint name and type then send the value to the proper data point
        /// </summary>
        ExactMatch,

        /// <summary>
        /// Send value to all data points with the name and type independatly.
        /// </summary>
        Broadcast,
        /// <summary>
        /// If not found, the default data point for the current module will be used.
        /// </summary>
        UseDefault
    }
}
