using System;
using UniDataIntegrationHub.Shared.Base;

namespace UniDataIntegrationHub.Shared.DataConnector
{
    public class DataConnectorInfo : EntityBase
    {
        public DataConnectorInfo()
        {
            // Reconnection is on by default.
            AutoReconnect = true;
            
            // Hours, minutes, seconds: the heartbeat defaults to 10 seconds.
            HeartbeatInterval = new TimeSpan(0, 0, 10);
        }

        /// <summary>
        /// Gets or sets heartbeat interval.
        /// </summary>
        public TimeSpan HeartbeatInterval { get; set; }
        /// <summary>
        /// Gets or set Auto Reconnect.
        /// </summary>
        public bool AutoReconnect { get; set; }
    }
}
