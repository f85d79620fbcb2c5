namespace UniDataIntegrationHub.Shared.Protocol
{
    /// <summary>
    /// Configuration class for Modbus protocol.
    /// </summary>
    public class ModbusProtocolUsrCfg
    {
        /// <summary>
        /// Type of Modbus protocol, e.g., RTU, TCP, ASCII.
        /// </summary>
        public string ProtocolType { get; set; }

        /// <summary>
        /// Name of the Modbus connector used.
        /// </summary>
        public string ConnectorName { get; set; }
    }
}
