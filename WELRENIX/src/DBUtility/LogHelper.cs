/*
 * Appends timestamped error lines to one UTF-8 file per day in the Log folder next to the program,
 * creating that folder when it is missing.
 */
using System;
using System.IO;
using System.Text;

namespace DBUtility
{
    /// <summary>
    /// 错误日志：程序目录下 Log\yyyy-MM-dd.log
    /// </summary>
    public class LogHelper
    {
        private static readonly object locker = new object();

        public static void Error(string message)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            // The lock serialises writers within this process, so lines from concurrent callers
            // never collide on the file.
            lock (locker)
            {
                Directory.CreateDirectory(dir);
                File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " ERROR " + message + Environment.NewLine, Encoding.UTF8);
            }
        }
    }
}
