using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UniDataIntegrationHub.NLog;

namespace UniDataIntegrationHub.ReflexHelp
{
    public class AttributeHelp
    {
        private static AttributeHelp instance;
        private static readonly object lockObject = new object();

        public static AttributeHelp Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockObject)
                    {
                        if (instance == null)
                        {
                            instance = new AttributeHelp();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Keys match writable properties by name, ignoring case; keys with no such property are
        /// skipped. The conversion runs before the try, so only exceptions thrown by the setter are
        /// logged and skipped, and the remaining keys are still applied.
        /// </summary>
        public void SetAttribute(object obj, JObject jObject)
        {
            var allProperty = obj.GetType().GetProperties();

            foreach (var item in jObject)
            {
                var property = allProperty.FirstOrDefault(x => string.Equals(item.Key, x.Name, StringComparison.OrdinalIgnoreCase) && x.CanWrite);
                if (property == null)
                {
                    continue;
                }
                var value = item.Value?.ToObject(property.PropertyType);
                try
                {
                    property.SetValue(obj, value);
                }
                catch(Exception ex)
                {
                    Log.Warn(ex, "连接器未连接," + item.Key + "属性调用引发异常!");
                }
            }
        }

        /// <summary>
        /// Copies by name, ignoring case, into writable properties. A value is copied only when the
        /// types are equal or a value-type source meets an enum target. Any other type mismatch is
        /// skipped without a log.
        /// </summary>
        public void SetAttribute(object obj, object cfg)
        {
            var cfgPropertys = cfg.GetType().GetProperties();
            var allProperty = obj.GetType().GetProperties();

            foreach (var sourceProperty in cfgPropertys)
            {
                var property = allProperty.FirstOrDefault(x => string.Equals(sourceProperty.Name, x.Name, StringComparison.OrdinalIgnoreCase) && x.CanWrite);
                if (property == null)
                {
                    continue;
                }

                if (sourceProperty.PropertyType == property.PropertyType)
                {
                    var value = sourceProperty.GetValue(cfg);
                    property.SetValue(obj, value);
                }
                else if (sourceProperty.PropertyType.IsValueType && property.PropertyType.IsEnum)
                {
                    var value = sourceProperty.GetValue(cfg);
                    property.SetValue(obj, value);
                }
            }
        }

        /// <summary>
        /// Requires a non-null obj that has a property with this name, ignoring case; otherwise
        /// this throws. Unlike the setters, read-only properties match here.
        /// </summary>
        public object GetAttribute(object obj, string name)
        {
            var allProperty = obj?.GetType().GetProperties();
            var property = allProperty.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            return property.GetValue(obj);
        }

        /// <summary>
        /// Accepts either an instance or a Type. A null obj gives an empty sequence, and only
        /// writable properties are listed.
        /// </summary>
        public IEnumerable<PropertyInfo> GetProperties(object obj)
        {
            if (obj != null)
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
                return GetProperties(type);
            }
            return System.Linq.Enumerable.Empty<PropertyInfo>();
        }

        public IEnumerable<PropertyInfo> GetProperties(Type type)
        {
            var allProperty = type.GetProperties();
            return allProperty.Where(x => x.CanWrite);
        }
    }
}
