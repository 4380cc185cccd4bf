using Newtonsoft.Json;
using System.Collections.Generic;

namespace System
{
    /// <summary>
    /// 对象映射: copies an object into a new T by its same-named properties (a JSON round trip, so the
    /// copy shares nothing with the source); null gives null.
    /// </summary>
    public static class MappingExtension
    {
        public static T Mapping<T>(this object source)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source));
        }

        public static List<T> MappingList<T>(this IEnumerable<object> source)
        {
            return source.Mapping<List<T>>();
        }
    }
}
