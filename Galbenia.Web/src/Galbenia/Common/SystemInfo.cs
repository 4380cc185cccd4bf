/*
 * Returns the directory the current AppDomain loads from, adding a trailing directory separator
 * when it is missing so callers can append file names directly.
 */
using System;
using System.IO;

namespace Galbenia.Common
{
    /// <summary>
    /// 系统信息
    /// </summary>
    public static class SystemInfo
    {
        /// <summary>
        /// 应用程序根目录，以目录分隔符结尾
        /// </summary>
        public static string AppBasePath
        {
            get
            {
                string path = AppDomain.CurrentDomain.BaseDirectory;
                return path.EndsWith(Path.DirectorySeparatorChar.ToString()) ? path : path + Path.DirectorySeparatorChar;
            }
        }
    }
}
