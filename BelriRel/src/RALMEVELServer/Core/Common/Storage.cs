using System.Collections.Concurrent;

namespace RALMEVELServer.Core.Common
{
    /// <summary>
    /// Hands objects from one page to the next by key, such as the account set to edit under
    /// "EditAccountSet". Initialize, called by App.OnStartup, empties it.
    /// </summary>
    public static class Storage
    {
        private static ConcurrentDictionary<string, object> data = new ConcurrentDictionary<string, object>();

        public static void Initialize()
        {
            data = new ConcurrentDictionary<string, object>();
        }

        public static void SetData<T>(string key, T value)
        {
            data[key] = value;
        }

        /// <summary>The object stored under the key, or the default of T when there is none of that type.</summary>
        public static T GetData<T>(string key)
        {
            object value;
            return data.TryGetValue(key, out value) && value is T ? (T)value : default(T);
        }

        /// <summary>Removes the object stored under the key when it is of type T.</summary>
        public static void DelData<T>(string key)
        {
            object value;
            if (data.TryGetValue(key, out value) && value is T)
            {
                data.TryRemove(key, out value);
            }
        }
    }
}
