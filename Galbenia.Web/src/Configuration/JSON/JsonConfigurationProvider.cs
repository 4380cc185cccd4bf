/*
 * Loads the JSON file at dirPath plus fileName into a typed object or a JObject. When the
 * directory or the file does not exist, it returns the caller's default instead.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;

namespace Galbenia.Web.Configuration.JSON
{
    public static class JsonConfigurationProvider
    {
        public static T GetJsonToClass<T>(string fileName, string dirPath, T defaultValue = null) where T : class
        {
            if (Directory.Exists(dirPath))
            {
                var jsonPath = Path.Combine(dirPath, fileName);
                if (File.Exists(jsonPath))
                {
                    // Read and parse errors are not caught, so malformed JSON or an unreadable
                    // file throws to the caller rather than yielding the default.
                    defaultValue = JsonConvert.DeserializeObject<T>(File.ReadAllText(jsonPath));
                }
            }

            return defaultValue;
        }

        public static JObject GetJsonToJObject(string fileName, string dirPath, JObject defaultValue = null)
        {
            if (Directory.Exists(dirPath))
            {
                var jsonPath = Path.Combine(dirPath, fileName);
                if (File.Exists(jsonPath))
                {
                    defaultValue = JObject.Parse(File.ReadAllText(jsonPath));
                }
            }

            return defaultValue;
        }
    }
}
