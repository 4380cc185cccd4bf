/*
 * Reads the master database connection settings from Script\acs.dat. GetDbConnectionInfo finds the
 * file and has Decrypt turn its bytes into an XML string. It then reads the source, dbname,
 * username and pwd attributes of the Config/Connection element into a DbConnectionModel.
 * IocManager registers this class as the IDbMasterProvider when AcSystemType is S3.
 */
using Ac.Model.System;
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace Ac.Core.Db.DbMasterProvider
{
    /// <summary>
    /// 数据库主库程序
    /// </summary>
    public class S3DbMasterProvider : IDbMasterProvider
    {
        /// <summary>
        /// Reads Script\acs.dat under the application folder; the "bin" folder is removed from the
        /// base path so that a bin output folder resolves to its parent.
        /// </summary>
        public DbConnectionModel GetDbConnectionInfo()
        {
            string appDir = AppDomain.CurrentDomain.BaseDirectory.Replace(Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar, Path.DirectorySeparatorChar.ToString());
            var dataFile = Path.Combine(appDir, "Script\\acs.dat");
            if (File.Exists(dataFile) == false)
                throw new Exception("未找到主库配置文件");
            // Decrypt catches any exception and returns an empty string. In that case LoadXml
            // throws an XmlException instead of a file error.
            string mxml = this.Decrypt(dataFile);
            string server, username, pwd, dbname;
            var xml = new XmlDocument();
            xml.LoadXml(mxml);
            var node = xml.SelectSingleNode("Config/Connection");
            // GetValue yields an empty string for an absent attribute, so missing settings reach
            // the model as empty strings, not null.
            server = this.GetValue(node, "source");
            dbname = this.GetValue(node, "dbname");
            username = this.GetValue(node, "username");
            pwd = this.GetValue(node, "pwd");
            return new DbConnectionModel
            {
                Server = server,
                Name = dbname,
                UserName = username,
                Password = pwd
            };
        }

        private string Decrypt(string datFileName)
        {
            try
            {
                if (File.Exists(datFileName))
                {
                    byte[] buffer;
                    using (Stream stream = new FileStream(Path.GetFullPath(datFileName), FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        buffer = new byte[stream.Length];
                        stream.Read(buffer, 0, buffer.Length);
                    }
                    // The content ends at the first raw byte equal to 13; if there is none, len
                    // stays the full length. For a 10-byte file with 13 at index 6, len becomes 6
                    // and bytes 6 to 9 are ignored.
                    int len = buffer.Length;
                    for (int i = 0; i < buffer.Length; ++i)
                    {
                        if (buffer[i] == 13)
                        {
                            len = i;
                            break;
                        }
                    }

                    // XOR with 128 flips the high bit of each kept byte: 0xC1 becomes 0x41 and
                    // 0x41 becomes 0xC1. Applying it twice restores the input.
                    for (int y = 0; y < len; ++y)
                    {
                        byte b = buffer[y];
                        buffer[y] = (byte)(b ^ 128);
                    }

                    // Encoding.Default is the system ANSI code page on .NET Framework and UTF-8 on
                    // .NET Core.
                    return Encoding.Default.GetString(buffer, 0, len);
                }
                else
                {
                    return string.Empty;
                }

            }
            catch
            {
                return string.Empty;
            }
        }

        private string GetValue(XmlNode node, string key)
        {
            var attr = node.Attributes[key];
            if (attr == null)
                return string.Empty;
            else
                return attr.Value ?? string.Empty;
        }
    }
}
