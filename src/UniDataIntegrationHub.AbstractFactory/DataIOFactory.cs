/*
 * Creates IDataIO objects by reflection. It searches the "UniDataIntegrationHub.DataIO" assembly
 * for a type that implements IDataIO and is named key or key + "Connection", and instantiates it;
 * returns null when nothing matches.
 */
using System;
using UniDataIntegrationHub.Interfaces;
using UniDataIntegrationHub.ReflexHelp;

namespace UniDataIntegrationHub.AbstractFactory
{
    public class DataIOFactory : IUniFactory<IDataIO>
    {
        private static readonly AssemblyHelp assemblyHelp = AssemblyHelp.Instance;
        public override IDataIO GetObject(string key)
        {
            Type type = assemblyHelp.GetType(assemblyHelp.GetAssembly("UniDataIntegrationHub.DataIO"), (t) => (t.Name.Equals(key) || t.Name.Equals(key + "Connection")) && typeof(IDataIO).IsAssignableFrom(t));
            if (type != null)
            {
                return Activator.CreateInstance(type) as IDataIO;
            }

            return null;
        }
    }
}
