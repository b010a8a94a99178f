#if NET20 || NETFRAMEWORK

using System;
using System.Collections.Generic;

namespace System.DotNetClassExtensions
{
    public static class DotNetClassExtensions
    {
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
        {
            TValue value;
            return dictionary.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static TKey GetKeyForValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TValue value, TKey defaultValue = default(TKey))
        {
            foreach (KeyValuePair<TKey, TValue> kvp in dictionary)
            {
                if (kvp.Value.Equals(value))
                {
                    return kvp.Key;
                }
            }

            return defaultValue;
        }
    }

}

#endif
