/*
 * Creates IProtocol objects by reflection. It searches the "UniDataIntegrationHub.Protocol"
 * assembly for an IProtocol type named key or key + "Protocol", for example "Modbus" or
 * "ModbusProtocol", and instantiates it; returns null when nothing matches.
 */
using System;
using UniDataIntegrationHub.Interfaces;
using UniDataIntegrationHub.ReflexHelp;

namespace UniDataIntegrationHub.AbstractFactory
{
    public class ProtocolFactory : IUniFactory<IProtocol>
    {
        private static readonly AssemblyHelp assemblyHelp = AssemblyHelp.Instance;
        public override IProtocol GetObject(string key)
        {
            Type type = assemblyHelp.GetType(assemblyHelp.GetAssembly("UniDataIntegrationHub.Protocol"), (t) => (t.Name.Equals(key) || t.Name.Equals(key + "Protocol")) && typeof(IProtocol).IsAssignableFrom(t));
            if (type != null)
            {
                return Activator.CreateInstance(type) as IProtocol;
            }
            else
                return null;
        }
    }
}
