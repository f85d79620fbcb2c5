/*
 * Pairs a host name with a port number to address a connection.
 */
namespace UniDataIntegrationHub.Shared.DataConnector
{
    public class ConnectionAddress
    {
        
        public string Hostname { get; set; }
        public int Port { get; set; }
    }
}
