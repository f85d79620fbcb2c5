/*
 * Picks a concrete factory by name from this assembly. A type named key + "Factory" or key must
 * derive directly from a constructed IUniFactory<>. It is then instantiated and cast to
 * IUniFactory<T>.
 */
using System;
using System.Reflection;

using UniDataIntegrationHub.ReflexHelp;

namespace UniDataIntegrationHub.AbstractFactory
{
    public static class FactoryProducer
    {
        private static readonly AssemblyHelp assemblyHelp = AssemblyHelp.Instance;

        public static IUniFactory<T> GetFactory<T>(string key)
        {
            Type type = assemblyHelp.GetType(Assembly.GetExecutingAssembly(), (x) => (x.Name.Equals(key + "Factory") || x.Name.Equals(key)) && x.BaseType != null && x.BaseType.IsGenericType
                                                 && x.BaseType.GetGenericTypeDefinition() == typeof(IUniFactory<>));
            if (type != null)
            {
                // The cast yields null when T differs from the factory's type argument; for
                // example, GetFactory<IConnection>("Protocol") finds ProtocolFactory but returns
                // null.
                return Activator.CreateInstance(type) as IUniFactory<T>;
            }

            return null;
        }
    }
}
