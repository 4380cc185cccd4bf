/*
 * Exposes app-config settings as typed static properties that re-read the configuration on every
 * access. Most properties go through GetValue, which falls back to a fixed default when a key is
 * missing or holds an unconvertible value. The source-type property parses its key with Enum.Parse
 * directly, so it gets no such fallback.
 */
using System;
using System.Configuration;

namespace System
{
    public static class AppSettings
    {
        /// <summary>
        /// 数据源类型
        /// </summary>
        public static SystemType AcSystemType => (SystemType)Enum.Parse(typeof(SystemType), ConfigurationManager.AppSettings["AcSourceType"]);

        /// <summary>
        /// Sql日志开关
        /// 默认不启用
        /// </summary>
        public static bool AcSqlLogEnable => GetValue("AcSqlLogEnable", false);
        /// <summary>
        /// 执行Sql最大时间
        /// 超出后，SqlLog定义为错误日志
        /// </summary>
        public static int AcSqlLogMilliSecond => GetValue("AcSqlLogMilliSecond", 3000);

        /// <summary>
        /// Sql 写TXT文本开关
        /// 默认不启用
        /// </summary>
        public static bool AcSqlTxtLogEnable => GetValue("AcSqlTxtLogEnable", false);
        /// <summary>
        /// Api请求参数日志开关
        /// 默认不启用
        /// </summary>
        public static bool AcApiWriteRequestParameterLog => GetValue("AcApiWriteRequestParameterLog", false);
        /// <summary>
        /// Api请求异常日志开关
        /// 默认启用
        /// </summary>
        public static bool AcApiWriteRequestExceptionLog => GetValue("AcApiWriteRequestExceptionLog", true);
        /// <summary>
        /// Api响应日志开关
        /// 默认不启用
        /// </summary>
        public static bool AcApiWriteResponseLog => GetValue("AcApiWriteResponseLog", false);
        /// <summary>
        /// api请求响应错误日志开关
        /// 默认不启用
        /// </summary>
        public static bool AcApiWriteResponseErrorLog => GetValue("AcApiWriteResponseErrorLog", false);

        private static T GetValue<T>(string key, T defaultValue)
        {
            // A missing key gives null through the null-conditional, so Trim never runs on it.
            var value = ConfigurationManager.AppSettings[key]?.Trim();
            if (value.IsNullOrEmpty()) return defaultValue;
            try
            {
                // Convert.ChangeType turns "3000" into an int and "true" into a bool, but text
                // like "yes" for a bool throws.
                return (T)Convert.ChangeType(value, typeof(T));
            }
            catch (Exception e)
            {
                // Only the key is logged, not the bad value, before falling through to the
                // default.
                LogTools.Error(e, string.Format("配置key:{0}，值错误", key));
            }

            return defaultValue;
        }
    }
}
