/*
 * Builds an NModbus master over a named connection and configures its transport. Init stores the
 * protocol info and converts the user settings into ModbusProtocolUsrCfg. Create(List) then picks
 * the connection whose name matches the configured connector name, waits briefly for it, and
 * passes its Connector to Create(object[]). That overload calls the create method named by
 * ProtocolType and applies the system settings to the resulting transport.
 */
using Newtonsoft.Json.Linq;
using NModbus;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UniDataIntegrationHub.AbstractClass;
using UniDataIntegrationHub.Interfaces;
using UniDataIntegrationHub.Shared.DataConnector;
using UniDataIntegrationHub.Shared.Protocol;

namespace UniDataIntegrationHub.Protocol
{
    /// <summary>
    /// Modbus 协议库
    /// https://github.com/NModbus/NModbus
    /// </summary>
    public class ModbusProtocol : InstanceHelp, IProtocol
    {
        ProtocolInfo protocolInfo;
        object syscfg;
        ModbusProtocolUsrCfg usrcfg;
        IModbusFactory modbusFactory;
        IModbusMaster modbusMaster;
        IConnection connection;
        public ModbusProtocol ()
        {
            modbusFactory = new ModbusFactory ();
        }
        public string Name => protocolInfo?.Name;

        public object Pipeline => modbusMaster;

        public IConnection Connector => connection;

        public void Create (List<IConnection> connections)
        {
            // SingleOrDefault throws if two connections share the configured name.
            var connection = connections.SingleOrDefault (x => x.Name == usrcfg?.ConnectorName);
            if (connection?.Connector is not null)
            {
                this.connection = connection;
                // The condition tests before incrementing, so there are up to five checks with a
                // 300 ms sleep after each failed one (about 1.5 s). The master is created even if
                // the connection never reports Connected.
                for (int i = 0; i++ < 5; Thread.Sleep (300))
                    if (connection.Connected) break;
                Create (new object[] { connection.Connector });
            }
        }

        public void Create (object[] parameters)
        {
            var protocolType = usrcfg?.ProtocolType;
            if (string.IsNullOrWhiteSpace (protocolType)) return;
            // The create method is first looked up by name with the given parameters; if that
            // yields null, it is retried as a static extension method with the factory prepended
            // as its first argument.
            var client = methodHelp.Invoke (new object[] { modbusFactory, typeof (ModbusFactoryExtensions) }, parameters, protocolType);
            if (client is null)
                client = methodHelp.InvokeStaticExtensionClass (typeof (ModbusFactoryExtensions),
                    parameters.Prepend (modbusFactory).ToArray (), protocolType);
            if (client is IModbusMaster modbusMaster)
            {
                this.modbusMaster = modbusMaster;
                // Without system settings the transport keeps its NModbus defaults.
                if (syscfg is null) return;
                if (syscfg is JObject jobj)
                    attributeHelp.SetAttribute (this.modbusMaster.Transport, jobj);
                else 
                    attributeHelp?.SetAttribute (this.modbusMaster.Transport, syscfg);
            }
        }

        public void Init (object syscfg, object usrcfg)
        {
            this.syscfg = syscfg;
            this.usrcfg = jObjectConverterHelp.Convert<ModbusProtocolUsrCfg> (usrcfg);
        }

        public IEnumerable<string> GetProtocolList ()
        {
            var extension = methodHelp.GetMethodNameList (typeof (ModbusFactoryExtensions), "Create");
            var master = methodHelp.GetMethodNameList (modbusFactory, "Create");
            return extension.Concat (master);
        }

        public IEnumerable<PropertyInfo> GetSysCfg ()
        {
            return attributeHelp.GetProperties (typeof (IModbusTransport));
        }

        object ICfg.GetUsrCfg ()
        {
            return new ModbusProtocolUsrCfg ();
        }

        /// <summary>
        /// Any cfg that is not a ProtocolInfo leaves the current state unchanged.
        /// </summary>
        public void Init (object cfg)
        {
            if (cfg is ProtocolInfo info)
            {
                protocolInfo = info;
                usrcfg = jObjectConverterHelp.Convert<ModbusProtocolUsrCfg> (protocolInfo.Cfg?.UsrCfg);
                syscfg = protocolInfo.Cfg?.SysCfg;
            }
        }
    }
}
