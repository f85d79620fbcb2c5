namespace UniDataIntegrationHub.Shared.DataIO
{
    /// <summary>
    /// Represents a method and its parameters, used in data operations.
    /// </summary>
    public class MethodParameters
    {
        /// <summary>
        /// Gets or sets the name of the method.
        /// </summary>
        public string MethodName { get; set; }

        /// <summary>
        /// Gets or sets the parameters of the method.
        /// </summary>
        public object[] Parameters { get; set; }
    }
}
