/*
 * Date helpers: the lowest year that date controls accept, and a fixed text format for dates.
 */
using System;
using System.Globalization;

namespace Galbenia.Common
{
    /// <summary>
    /// 日期工具
    /// </summary>
    public static class DateUtils
    {
        /// <summary>
        /// 日期控件允许的最小年份
        /// </summary>
        public static int DateYearMinValue
        {
            get { return 1900; }
        }

        /// <summary>
        /// 日期转为统一格式的字符串(yyyy-MM-dd HH:mm:ss)，可被Convert.ChangeType读回
        /// </summary>
        public static string DateTimeToStr(object value)
        {
            // Invariant culture keeps the separators fixed. Convert.ToDateTime turns null into
            // DateTime.MinValue, giving 0001-01-01 00:00:00.
            return Convert.ToDateTime(value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
