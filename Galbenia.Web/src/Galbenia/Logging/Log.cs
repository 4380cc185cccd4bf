/*
 * Formats each message with a timestamp and level, writes it to Trace and appends it to a per-day
 * file under the logs directory. The minimum level is read once, when the class initializes, so
 * later changes to Log.Level are not seen. A shared lock serializes file appends within the
 * process, and I/O and access failures while writing the file are swallowed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Galbenia.Common;
using Galbenia.Configuration;

namespace Galbenia.Logging
{
    /// <summary>
    /// 日志: 按天写入 &lt;应用目录&gt;/logs/yyyy-MM-dd.log，同时输出到Trace。
    /// 低于appSettings中Log.Level(Debug/Info/Warn/Error/Fatal，默认Info)的级别不写入
    /// </summary>
    public static class Log
    {
        private enum Level { Debug, Info, Warn, Error, Fatal }

        private static readonly object syncObj = new object();
        private static readonly Level minLevel = ReadLevel();

        public static void Debug(string message) { Write(Level.Debug, message, null); }

        public static void Info(string message) { Write(Level.Info, message, null); }

        public static void Warn(string message) { Write(Level.Warn, message, null); }

        public static void WarnFormat(string format, params object[] args) { Write(Level.Warn, string.Format(format, args), null); }

        public static void Error(string message) { Write(Level.Error, message, null); }

        /// <summary>
        /// The exception's message becomes the log line, and its full ToString, including the stack
        /// trace, follows on the next line.
        /// </summary>
        public static void Error(Exception exception) { Write(Level.Error, exception.Message, exception); }

        public static void Error(string message, Exception exception) { Write(Level.Error, message, exception); }

        /// <summary>
        /// 写入大段错误文本(如SQL日志)
        /// </summary>
        public static void ErrorText(string text) { Write(Level.Error, text, null); }

        public static void Fatal(string message, Exception exception) { Write(Level.Fatal, message, exception); }

        /// <summary>
        /// 日志目录
        /// </summary>
        public static string LogDir => Path.Combine(SystemInfo.AppBasePath, "logs");

        private static Level ReadLevel()
        {
            Level level;
            // Case is ignored, so "warn" selects Warn; a missing key gives null, which fails to
            // parse and leaves Info.
            return Enum.TryParse(AppSettings.GetString("Log.Level"), true, out level) ? level : Level.Info;
        }

        private static void Write(Level level, string message, Exception exception)
        {
            // Enum order sets severity, with Debug lowest; under the default Info, Debug calls
            // return here before any formatting.
            if (level < minLevel)
            {
                return;
            }
            var text = new StringBuilder().AppendFormat("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}", DateTime.Now, level.ToString().ToUpper(), message);
            if (exception != null)
            {
                text.AppendLine().Append(exception);
            }
            // Trace output happens before the file write and outside the lock, so it still appears
            // if the file write fails.
            Trace.WriteLine(text.ToString());
            try
            {
                lock (syncObj)
                {
                    Directory.CreateDirectory(LogDir);
                    // The file name comes from the current local date, so each day starts a new
                    // file; AppendLine adds the line break that Trace.WriteLine supplied by
                    // itself.
                    File.AppendAllText(Path.Combine(LogDir, DateTime.Now.ToString("yyyy-MM-dd") + ".log"), text.AppendLine().ToString(), Encoding.UTF8);
                }
            }
            catch (IOException)
            {
                // 写日志失败不影响调用者
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
