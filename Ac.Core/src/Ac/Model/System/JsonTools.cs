/*
 * Extension methods that wrap Json.NET with its default settings, turning any object into JSON
 * text and JSON text back into a T.
 */
using Newtonsoft.Json;

namespace Ac.Model.System
{
    /// <summary>
    /// Json序列化工具
    /// </summary>
    public static class JsonTools
    {
        public static string ToJson(this object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// Json.NET throws on malformed text, and the text "null" gives default(T).
        /// </summary>
        public static T JsonToObject<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
