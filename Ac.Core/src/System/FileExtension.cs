/*
 * File helpers: the directory of the running assembly, and a short hex signature from the first
 * bytes of file data.
 */
using System.IO;
using System.Linq;

namespace System
{
    public class FileExtension
    {
        public static string AssemblyDirectory
        {
            get
            {
                // CodeBase is a URI, so its path is unescaped (e.g. %20 back to a space) before
                // the directory is taken.
                var codeBase = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
                UriBuilder uri = new UriBuilder(codeBase);
                return Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));
            }
        }

        /// <summary>
        /// 通过读取byte[] 获取文件类型
        /// </summary>
        public string GetFileHead(byte[] fileData)
        {
            if (fileData == null || fileData.Count() <= 0)
            {
                return string.Empty;
            }
            string fileHex = string.Empty;
            for (int i = 0; i < 3 && i < fileData.Length; i++)
            {
                // Each of up to three bytes becomes lower-case hex without padding, so a byte 0x0A
                // adds just "a".
                fileHex += Convert.ToString(fileData[i] & 0xFF, 16);
            }

            return fileHex;
        }
    }

}
