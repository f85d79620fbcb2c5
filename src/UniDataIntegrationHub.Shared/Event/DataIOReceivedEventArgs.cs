using System;

namespace UniDataIntegrationHub.Shared.Event
{
    /// <summary>
    /// Raised by a data IO with the result of a read.
    /// </summary>
    public class DataIOReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Data is fixed at construction and may be null.
        /// </summary>
        public DataIOReceivedEventArgs(object data)
        {
            Data = data;
        }

        public object Data { get; }
    }
}
