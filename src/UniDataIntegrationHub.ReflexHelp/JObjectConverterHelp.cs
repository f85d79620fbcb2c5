/*
 * Converts an arbitrary object to T: a value already of type T is returned unchanged, a Json.NET
 * JObject is deserialized with ToObject<T>, and null or any other input yields default(T). The out
 * overload reports success from the input's type, not from the result.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace UniDataIntegrationHub.ReflexHelp
{
    public class JObjectConverterHelp
    {
        private static JObjectConverterHelp instance;
        private static readonly object lockObject = new object();

        public static JObjectConverterHelp Instance
        {
            get
            {
                // Double-checked locking means two threads that both pass the first null check
                // still create only one instance.
                if (instance == null)
                {
                    lock (lockObject)
                    {
                        if (instance == null)
                        {
                            instance = new JObjectConverterHelp();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// 类型转换
        /// </summary>
        public T Convert<T>(object obj, out bool isConversionSuccessful)
        {
            isConversionSuccessful = false;
            var result = Convert<T>(obj);
            // A null obj fails both tests, so it reports false along with default(T).
            if (obj is T || obj is JObject)
            {
                isConversionSuccessful = true;
            }

            return result;
        }

        public T Convert<T>(object obj)
        {
            if (obj == null)
            {
                return default(T);
            }

            if (obj is T conversion)
            {
                return conversion;
            }

            if (obj is JObject objectToConvert)
            {
                return objectToConvert.ToObject<T>();
            }

            return default(T);
        }
    }
}
