/*
 * Supplies a DateTime extension that formats with a fixed zh-CN culture, so the output does not
 * depend on the thread's current culture.
 */
using System;
using System.Globalization;

namespace Galbenia
{
    /// <summary>
    /// 转换工具
    /// </summary>
    public static class ConvertUtils
    {
        private static readonly CultureInfo cultureCN = new CultureInfo("zh-CN");

        /// <summary>
        /// 按中文(zh-CN)区域格式化日期
        /// </summary>
        public static string FormatCN(this DateTime value, string format)
        {
            return value.ToString(format, cultureCN);
        }
    }
}
