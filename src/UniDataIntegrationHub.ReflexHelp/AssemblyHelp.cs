using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UniDataIntegrationHub.ReflexHelp
{
    public class AssemblyHelp
    {
        private static AssemblyHelp instance;
        private static readonly object lockObject = new object();

        public static AssemblyHelp Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockObject)
                    {
                        // Second check stops two threads that both passed the outer check from
                        // creating two instances.
                        if (instance == null)
                        {
                            instance = new AssemblyHelp();
                        }
                    }
                }
                return instance;
            }
        }

        public IEnumerable<Type> GetInterface(Assembly assembly, string className)
        {
            var allTypes = assembly.GetTypes();
            // Matches on the namespace prefix, not the type name, so "Foo" also matches "FooBar";
            // interfaces with no namespace are skipped.
            return allTypes.Where(x => x.IsInterface && x.Namespace != null && x.Namespace.StartsWith(className));
        }

        public IEnumerable<Type> GetTypeInheritingFrom(Assembly assembly, Type type)
        {
            var allTypes = assembly.GetTypes();
            // Abstract classes pass this filter.
            return allTypes.Where(x => !x.IsInterface && type.IsAssignableFrom(x));
        }

        public IEnumerable<Type> GetTypeAbstractFrom(Assembly assembly, Type type)
        {
            var allTypes = assembly.GetTypes();
            // Interfaces count as abstract, so only concrete types are returned, including type
            // itself when concrete.
            return allTypes.Where(x => !x.IsAbstract && type.IsAssignableFrom(x));
        }

        public IEnumerable<Type> GetTypes(Assembly assembly, Func<Type, bool> func)
        {
            var allTypes = assembly.GetTypes();
            // Lazy, so func runs only when the result is enumerated.
            return allTypes.Where(x => func(x));
        }

        public Type GetType(Assembly assembly, Func<Type, bool> func)
        {
            var allTypes = assembly.GetTypes();

            var type = allTypes.FirstOrDefault(x => func(x));
            if (type != null)
            {
                return type;
            }
            return null;
        }

        public object GetTypeInstance(Assembly assembly, Func<Type, bool> func)
        {
            var allTypes = assembly.GetTypes();

            var type = allTypes.FirstOrDefault(x => func(x));
            if (type != null)
            {
                // Needs a public parameterless constructor, otherwise this throws.
                return Activator.CreateInstance(type);
            }
            return null;
        }

        public Assembly GetAssembly(string assemblyString)
        {
            return Assembly.Load(assemblyString);
        }
    }
}
