/*
 * A static logger that writes each message under one lock to a file per kind and per day. Info,
 * Error, SqlInfo and SqlError differ only in the kind folder, and the exception overload puts the
 * exception's ToString below the message.
 */
using System;
using System.IO;

/// <summary>
/// 日志: appends timestamped lines to Log\{kind}\{yyyyMMdd}.log under the application folder.
/// </summary>
public static class LogTools
{
    /// <summary>
    /// Serialises writes across threads in this process, so concurrent lines are never interleaved
    /// within one file.
    /// </summary>
    private static readonly object locker = new object();

    public static void Info(string message)
    {
        Write("Info", message);
    }

    public static void Error(string message)
    {
        Write("Error", message);
    }

    public static void Error(Exception ex, string message)
    {
        Write("Error", message + Environment.NewLine + ex);
    }

    public static void SqlInfo(string message)
    {
        Write("SqlInfo", message);
    }

    public static void SqlError(string message)
    {
        Write("SqlError", message);
    }

    private static void Write(string kind, string message)
    {
        lock (locker)
        {
            // The folder is created on every write, which does nothing when it already exists. The
            // file name uses local time, so a new file starts at local midnight.
            var directory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", kind);
            Directory.CreateDirectory(directory);
            File.AppendAllText(Path.Combine(directory, DateTime.Now.ToString("yyyyMMdd") + ".log"),
                string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1}{2}", DateTime.Now, message, Environment.NewLine));
        }
    }
}
