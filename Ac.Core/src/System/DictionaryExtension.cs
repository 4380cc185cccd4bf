/*
 * Converts string-keyed dictionaries into objects and reads typed values out of dictionaries.
 * ToEntity matches keys to writable properties regardless of case and hands each match to
 * SetValue, which converts the value for a few property types; the GetValue overloads return a
 * converted entry, or the given default when the key is absent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace System
{
    public static class DictionaryExtension
    {
        public static T ToEntity<T>(this IDictionary<string, object> dictionary)
        {
            // Keys are lower-cased into a new dictionary so matching ignores case; two keys
            // differing only in case make Add throw.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            foreach (var item in dictionary)
            { dic.Add(item.Key.ToLower(), item.Value); }

            // T needs a public parameterless constructor for Activator.CreateInstance.
            T t = Activator.CreateInstance<T>();
            foreach (PropertyInfo info in t.GetType().GetProperties().Where(p => p.CanWrite))
            {
                string key = info.Name.ToLower();
                if (dic.ContainsKey(key))
                {
                    SetValue<T>(t, info, dic[key]);
                }
            }
            return t;
        }
        /// <summary>
        /// The value is dynamic, so the Convert calls bind to the runtime type of the stored
        /// object.
        /// </summary>
        private static void SetValue<T>(T t, PropertyInfo info, dynamic value)
        {
            switch (info.PropertyType.ToString())
            {
                case "System.Boolean":
                    { value = value is string ? Convert.ToBoolean(int.Parse(value)) : Convert.ToBoolean((object)value); break; }
                case "System.Int32":
                    { value = Convert.ToInt32(value); break; }
                case "System.String":
                    { value = Convert.ToString(value); break; }
                case "System.Decimal":
                    { value = Convert.ToDecimal(value); break; }
                // Other property types, nullable ones included, get the value unconverted, so it
                // must already match.
                default:
                    { break; }
            }
            info.SetValue(t, value, null);
        }


        public static T GetValue<T,TKey,TValue>(this Dictionary<TKey, TValue> dic, TKey key, T defaultValue)
        {
            // Present keys are converted with Convert.ChangeType; absent keys give defaultValue
            // rather than default(T).
            return dic.ContainsKey(key) ? (T)Convert.ChangeType(dic[key], typeof(T)) : defaultValue;
        }

        public static T GetValue<T, TKey, TValue>(this IDictionary<TKey, TValue> dic, TKey key, T defaultValue)
        {
            return dic.ContainsKey(key) ? (T)Convert.ChangeType(dic[key], typeof(T)) : defaultValue;
        }

        public static T GetValue<T>(this IDictionary<string, object> dic, string key, T defaultValue)
        {
            if (dic.ContainsKey(key))
            {
                if (typeof(T).FullName.Equals("System.Boolean"))
                {
                    string str = dic[key].ToString();

                    //逻辑 1 0
                    if (str == "1" || str == "0")
                    {
                        return (T)Convert.ChangeType(str == "1", typeof(T));
                    }
                    else
                    {
                        return (T)Convert.ChangeType(dic[key], typeof(T));
                    }
                }
                else
                {
                    return (T)Convert.ChangeType(dic[key], typeof(T));
                }
            }
            else
            {
                return defaultValue;
            }
        }
    }
}
