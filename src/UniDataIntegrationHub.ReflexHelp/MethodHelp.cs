/*
 * Looks up public methods by name through reflection and calls them with an argument array,
 * returning the method's result or null when no method qualifies. Invoke needs the arguments'
 * runtime types to equal the parameter types exactly. InvokeWithParameterConversion instead
 * coerces arguments with Convert.ChangeType and writes the converted values back into the caller's
 * array. The array overload tries several targets in turn, and InvokeStaticExtensionClass searches
 * a type's static extension methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UniDataIntegrationHub.NLog;

namespace UniDataIntegrationHub.ReflexHelp
{
    public class MethodHelp
    {
        private static MethodHelp instance;
        private static readonly object lockObject = new object();

        public static MethodHelp Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockObject)
                    {
                        if (instance == null)
                        {
                            instance = new MethodHelp();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// A Type argument is used directly, so its own methods are listed rather than those of
        /// System.Type; any other value contributes its runtime type, and null throws on GetType.
        /// </summary>
        private Type GetType(object obj)
        {
            Type type;
            if (obj is Type)
            {
                type = obj as Type;
            }
            else
            {
                type = obj.GetType();
            }

            return type;
        }

        public IEnumerable<string> GetMethodNameList(object obj, string filter)
        {
            var type = GetType(obj);
            return GetMethodNameList(type, filter);
        }

        /// <summary>
        /// The prefix match ignores case, so the filter "get" matches both GetValue and getName. An
        /// empty filter returns every public method, overloads repeat a name, and the query runs
        /// lazily when enumerated.
        /// </summary>
        public IEnumerable<string> GetMethodNameList(Type type, string filter)
        {
            var methods = type.GetMethods();
            return methods
                .Where(x => x.IsPublic && x.Name.ToLower().StartsWith(filter.ToLower()))
                .Select(y => y.Name);
        }

        /// <summary>
        /// Invokes the first public overload whose parameter types equal the arguments' runtime
        /// types in order. No match returns null, and so does a method that itself returns null or
        /// void.
        /// </summary>
        public object Invoke(object obj, object[] parameters, string name)
        {
            var methods = obj.GetType().GetMethods();
            var methodInfo = methods.FirstOrDefault(x =>
              {
                  if (x.IsPublic && x.Name == name && ParameterInfoComparer(x, parameters))
                  {
                      return true;
                  }
                  return false;
              });
            return methodInfo?.Invoke(obj, parameters);
        }

        /// <summary>
        /// Each same-named candidate is tried in turn, and ConvertParameters rewrites the array
        /// while testing it. Conversions made for a rejected candidate stay in place for the next
        /// candidate and for the caller.
        /// </summary>
        public object InvokeWithParameterConversion(object obj, object[] parameters, string name)
        {
            var methods = obj.GetType().GetMethods();
            var methodInfo = methods.FirstOrDefault(x =>
              {
                  if (x.IsPublic && x.Name == name && ConvertParameters(x, parameters))
                  {
                      return true;
                  }
                  return false;
              });
            return methodInfo?.Invoke(obj, parameters);
        }

        private bool ConvertParameters(MethodInfo methodInfo, object[] parameters)
        {
            var methodParameters = methodInfo.GetParameters();
            if (methodParameters.Length != parameters.Length)
            {
                return false;
            }

            for (int i = 0; i < parameters.Length; i++)
            {
                var expectedType = methodParameters[i].ParameterType;
                var parameter = parameters[i];

                // Nulls and arguments already of the exact parameter type are kept. Others go
                // through Convert.ChangeType: "42" becomes int 42 for an int parameter, while
                // "abc" fails, is logged, and rejects this candidate.
                if (parameter != null && parameter.GetType() != expectedType)
                {
                    try
                    {
                        parameters[i] = Convert.ChangeType(parameter, expectedType);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex);
                        return false; // 转换失败
                    }
                }
            }

            return true;
        }

        private bool ParameterInfoComparer(MethodInfo methodInfo, object[] parameters)
        {
            // A null argument yields a null type, which never equals a parameter type, and a
            // derived-type argument never equals a base-class parameter, so neither case can
            // match.
            return methodInfo.GetParameters().Select(y => y.ParameterType).SequenceEqual(parameters.Select(y => y?.GetType()));
        }

        /// <summary>
        /// A target whose method returns null looks the same as one with no match, so the search
        /// continues past it.
        /// </summary>
        public object Invoke(object[] objects, object[] parameters, string name)
        {
            foreach (var obj in objects)
            {
                var result = Invoke(obj, parameters, name);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }

        public object InvokeStaticExtensionClass(Type type, object[] parameters, string name)
        {
            var methods = type.GetMethods();

            var methodInfo = methods.FirstOrDefault(x =>
            {
                var methodParameters = x.GetParameters();

                // Each declared parameter needs some argument at any position to fit it. Null fits
                // reference types, and a non-null argument fits by exact type, by implementing an
                // interface parameter, or by deriving from a class parameter.
                if (methodParameters.Length == parameters.Length)
                {
                    if (x.IsStatic &&
                    x.IsDefined(typeof(System.Runtime.CompilerServices.ExtensionAttribute), false) &&
                    x.Name == name)
                    {
                        return methodParameters.All(y =>
                        {
                            return parameters.Any(z =>
                            {
                                if (z is null)
                                {
                                    return !y.ParameterType.IsValueType;
                                }
                                if (y.ParameterType == z.GetType())
                                {
                                    return true;
                                }
                                else
                                {
                                    if (y.ParameterType.IsInterface)
                                    {
                                        return y.ParameterType.IsAssignableFrom(z.GetType());
                                    }
                                    else
                                    {
                                        if (z.GetType().IsSubclassOf(y.ParameterType))
                                        {
                                            return true;
                                        }
                                    }
                                }
                                return false;
                            });
                        });
                    }
                }
                return false;
            });
            // The target is ignored when a static method is called, so passing the Type has no
            // effect on the call.
            return methodInfo?.Invoke(type, parameters);
        }
    }
}
