/*
 * Date helpers built on the local clock: today and the bounds of the current week and month, a
 * past-date helper, parsing and formatting shortcuts, a duration-to-text formatter and a stopwatch
 * timer. Week bounds run Monday to Sunday, and every date-bound property is derived from
 * CurrentDate, so each read takes the clock again.
 */
using System.Diagnostics;

namespace System
{
    public static class DateExtension
    {
        /// <summary>
        /// 当前日期
        /// </summary>
        public static DateTime CurrentDate
        { get { return DateTime.Now.Date; } }
        /// <summary>
        /// 获取本周第一天
        /// </summary>
        public static DateTime StartWeek
        {
            get
            {
                // 获取一周的第一天
                int dayOfWeek = Convert.ToInt32(CurrentDate.DayOfWeek.ToString("d"));
                // Sunday is moved to 7 so the week starts on Monday; e.g. on a Wednesday (3) the
                // start is today minus 2 days, on a Sunday today minus 6.
                if (dayOfWeek == 0) dayOfWeek = 7;
                return CurrentDate.AddDays(1 - dayOfWeek);
            }
        }

        /// <summary>
        /// 获取本周最后一天
        /// </summary>
        public static DateTime EndWeek
        {
            get { return StartWeek.AddDays(6); }
        }

        /// <summary>
        /// 获取本月第一天
        /// </summary>
        public static DateTime StartMonth
        {
            // Subtracts Day minus 1 days; e.g. the 17th minus 16 days gives the 1st.
            get { return CurrentDate.AddDays(1 - CurrentDate.Day); }
        }

        /// <summary>
        ///  获取本月最后一天
        /// </summary>
        public static DateTime EndMonth
        {
            // Adding a month to the first day and stepping back one day gives the last day,
            // whatever the month length.
            get { return StartMonth.AddMonths(1).AddDays(-1); }
        }

        public static DateTime BeforeDay(int day = 6)
        {
            // With the default of 6 the result is midnight six days ago, so together with today it
            // covers seven days.
            return CurrentDate.AddDays(-day).Date;
        }

        /// <summary>
        /// 将字符串转换为DateTime
        /// </summary>
        public static DateTime ToDateTime(this string value)
        {
            return DateTime.Parse(value);
        }

        public static string ToHourMinuteSecond(this double duration)
        {
            // The double is read as milliseconds and rounded to whole milliseconds by
            // Convert.ToInt32.
            TimeSpan ts = new TimeSpan(0, 0, 0, 0, Convert.ToInt32(duration));
            string time = string.Empty;
            // Under one second only milliseconds are shown; the later branches are exclusive, e.g.
            // 3,725,400 ms gives 1 hour, 2 minutes and 5 seconds, while 5,250 ms gives 5.250
            // seconds.
            if (ts.TotalSeconds < 1)
            { return ts.Milliseconds + "毫秒"; }
            if (ts.TotalHours >= 1)
            { time = ((int)ts.TotalHours).ToString() + "小时 " + ts.Minutes.ToString() + "分钟 " + ts.Seconds + "秒"; }
            if (ts.TotalHours < 1 && ts.Minutes > 0)
            { time = ts.Minutes.ToString() + "分钟 " + ts.Seconds + "秒"; }
            if (ts.TotalHours < 1 && ts.Minutes == 0)
            { time = ts.Seconds + "." + ts.Milliseconds.ToString("000") + "秒"; }
            return time;
        }

        /// <summary>
        /// 时间戳.将时间格式化成：
        /// </summary>
        public static string Format(this DateTime dateTime, string format = "yyyy-MM-dd")
        {
            return dateTime.ToString(format);
        }

        /// <summary>
        /// 时间戳.只保留年月日（没有时分秒的日期）
        /// </summary>
        public static DateTime ToBillDate(this DateTime dateTime)
        {
            return dateTime.Date;
        }



        /// <summary>
        /// 获取程序的执行时间
        /// </summary>
        /// <param name="action">执行的操作</param>
        /// <returns>执行毫秒数</returns>
        public static double GetExecutionTime(Action action)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            action();
            stopwatch.Stop();

            return stopwatch.Elapsed.TotalMilliseconds;
        }
    }
}
