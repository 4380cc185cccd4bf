/*
 * Reads entries from the appSettings section through ConfigurationManager. Every typed getter
 * calls GetString and falls back to the caller's default when the key is missing or its text does
 * not parse.
 */
using System.Configuration;

namespace Galbenia.Configuration
{
    /// <summary>
    /// 读取appSettings配置项，缺失或格式错误时返回默认值
    /// </summary>
    public static class AppSettings
    {
        /// <summary>
        /// 缺失时返回null
        /// </summary>
        public static string GetString(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }

        public static string GetString(string key, string defaultValue)
        {
            return GetString(key) ?? defaultValue;
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            // A missing key yields null, which TryParse rejects just like unparsable text such as
            // "abc", so both cases return defaultValue.
            return int.TryParse(GetString(key), out value) ? value : defaultValue;
        }

        public static bool GetBool(string key)
        {
            return GetBool(key, false);
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            bool value;
            return bool.TryParse(GetString(key), out value) ? value : defaultValue;
        }
    }
}
