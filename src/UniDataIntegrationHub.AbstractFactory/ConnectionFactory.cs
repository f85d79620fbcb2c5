/*
 * Creates IConnection objects by reflection. It searches the "UniDataIntegrationHub.DataConnector"
 * assembly for a type that implements IConnection and is named key or key + "Connection", and
 * builds it with its public parameterless constructor; returns null when nothing matches.
 */
using System;
using UniDataIntegrationHub.Interfaces;
using UniDataIntegrationHub.ReflexHelp;

namespace UniDataIntegrationHub.AbstractFactory
{
    public class ConnectionFactory : IUniFactory<IConnection>
    {
        private static readonly AssemblyHelp assemblyHelp = AssemblyHelp.Instance;
        public override IConnection GetObject(string key)
        {
            // Names are compared exactly and case-sensitively, so key "Tcp" finds "Tcp" or
            // "TcpConnection" but not "tcpConnection".
            Type type = assemblyHelp.GetType(assemblyHelp.GetAssembly("UniDataIntegrationHub.DataConnector"), (t) => (t.Name.Equals(key) || t.Name.Equals(key + "Connection")) && typeof(IConnection).IsAssignableFrom(t));
            if (type != null)
            {
                return Activator.CreateInstance(type) as IConnection;
            }
            else
                return null;
        }
    }
}
