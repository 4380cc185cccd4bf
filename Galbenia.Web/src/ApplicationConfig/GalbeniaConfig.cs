/*
 * Loads every *.json file under the "settings" folder beside the application base directory into
 * one static JObject, and reads values from it by JSON path. InitConfig scans that folder
 * recursively, and AddJsonFileConfig merges a single extra file later. Both pass through
 * AddJObject, so whichever merge runs last decides the value of a duplicated key. The GetConfig
 * overloads look a key up with SelectToken and fall back to the caller's default when the path is
 * absent. The config object is process-wide shared state, and it starts empty until one of the
 * loaders runs.
 */
using Galbenia.Web.Configuration.JSON;
using Newtonsoft.Json.Linq;
using System.IO;

namespace Galbenia.Web.ApplicationConfig
{
    /// <summary>
    /// 定义系统设置管理类
    /// </summary>
    public static class GalbeniaConfig
    {
        private static JObject config = new JObject();
        private const string settingConfigPath = "settings";

        /// <summary>
        /// 初始化配置
        /// </summary>
        public static void InitConfig()
        {
            var jsonPath = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, settingConfigPath);
            // On first run the folder does not exist, so it is created and nothing is loaded,
            // leaving config as the empty object.
            if (!System.IO.Directory.Exists(jsonPath))
            {
                System.IO.Directory.CreateDirectory(jsonPath);
                return;
            }
            System.IO.DirectoryInfo TheFolder = new System.IO.DirectoryInfo(jsonPath);
            //遍历文件
            System.IO.FileInfo[] fileInfo = TheFolder.GetFiles("*.json", SearchOption.AllDirectories);
            //为了防止无效data引发异常用if进行判断            
            if (fileInfo == null)
                return;
            foreach (var file in fileInfo)
            {
                // Each file is opened through its own directory, so files in subfolders are merged
                // into the same root object as top-level files.
                AddJObject(JsonConfigurationProvider.GetJsonToJObject(file.Name, file.DirectoryName));
            }
        }

        /// <summary>
        /// dirPath is taken relative to the base directory, and when that folder is missing the
        /// call silently does nothing.
        /// </summary>
        public static void AddJsonFileConfig(string jsonFile, string dirPath = settingConfigPath)
        {
            var jsonPath = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, dirPath);
            if (Directory.Exists(jsonPath))
            {
                AddJObject(JsonConfigurationProvider.GetJsonToJObject(jsonFile, jsonPath));
            }
        }

        /// <summary>
        /// 获取字段数据
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defalutValue"></param>
        /// <returns></returns>
        public static string GetConfig(string key, string defalutValue = "")
        {
            // The key is a JSON path, so "Db.Conn" reads property Conn of object Db.
            var token = config?.SelectToken(key);
            if (token == null)
            {
                return defalutValue;
            }
            return token.Value<string>();
        }

        public static T GetConfig<T>(string key, T defalutValue = default(T))
        {
            var token = config.SelectToken(key);
            if (token == null)
            {
                return defalutValue;
            }
            // ToObject can yield null, for example for a JSON null with a reference type T, and
            // that case also returns the default.
            T obj = token.ToObject<T>();
            if (obj == null)
            {
                return defalutValue;
            }
            return obj;
        }

        internal static void AddJObject(JObject jobject)
        {
            // Replace makes an array in the later object overwrite the existing array instead of
            // being appended to it.
            config.Merge(jobject, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
        }
    }
}
