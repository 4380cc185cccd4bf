/*
 * Detects a text file's encoding. The FileStream overloads look only for a byte order mark in the
 * first bytes and otherwise return a supplied or system default encoding. The string overloads
 * open the file and delegate to them. The Stream overload checks the same marks and, when none is
 * found, scans the whole content with IsUTF8Bytes to choose between BOM-less UTF-8 and
 * Encoding.Default.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Ac.Core.Extension.File
{
    /// <summary>
    /// 文件编码工具类
    /// </summary>
    public class FileEncoder
    {
        #region GetEncoding
        /// <summary>
        /// 返回fileName的编码
        /// </summary>
        /// <param name="fileName">文件全名</param>
        /// <returns></returns>
        public static Encoding GetEncoding(string fileName)
        {
            return GetEncoding(fileName, Encoding.Default);
        }

        /// <summary>
        /// 返回stream的编码
        /// </summary>
        /// <param name="stream">文件流</param>
        /// <returns></returns>
        public static Encoding GetEncoding(FileStream stream)
        {
            return GetEncoding(stream, Encoding.Default);
        }

        /// <summary>
        /// 返回fileName的编码
        /// </summary>
        /// <param name="fileName">文件全名</param>
        /// <param name="defaultEncoding">默认编码， 如果检测不到文件的编码，返回默认编码</param>
        /// <returns></returns>
        public static Encoding GetEncoding(string fileName, Encoding defaultEncoding)
        {
            // FileShare.ReadWrite lets the file be inspected while another process has it open for
            // writing.
            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            Encoding targetEncoding = GetEncoding(fs, defaultEncoding);
            fs.Close();
            return targetEncoding;
        }

        /// <summary>
        /// 返回stream的编码
        /// </summary>
        /// <param name="stream">文件流</param>
        /// <param name="defaultEncoding">默认编码， 如果检测不到文件的编码，返回默认编码</param>       
        /// <returns></returns>        
        public static Encoding GetEncoding(FileStream stream, Encoding defaultEncoding)
        {
            Encoding targetEncoding = defaultEncoding;
            // A null stream, or one shorter than two bytes, returns defaultEncoding without
            // reading.
            if (stream != null && stream.Length >= 2)
            {

                byte byte1 = 0;
                byte byte2 = 0;
                byte byte3 = 0;

                //保存当前seek
                long origPos = stream.Seek(0, SeekOrigin.Current);
                // The marks are read from the start whatever the current position is. The saved
                // position is restored after the checks, so the caller can keep reading where it
                // was.
                stream.Seek(0, SeekOrigin.Begin);

                byte1 = Convert.ToByte(stream.ReadByte());
                byte2 = Convert.ToByte(stream.ReadByte());
                // For a two-byte file byte3 stays 0, so the UTF-8 mark cannot match and the 0xFF
                // test below passes.
                if (stream.Length >= 3)
                {
                    byte3 = Convert.ToByte(stream.ReadByte());
                }
                if (stream.Length >= 4)
                {
                    Convert.ToByte(stream.ReadByte());
                }

                if (byte1 == 0xFE && byte2 == 0xFF)//UnicodeBe
                {
                    targetEncoding = Encoding.BigEndianUnicode;
                }
                // FF FE is UTF-16 little endian, accepted only when the third byte is not 0xFF.
                if (byte1 == 0xFF && byte2 == 0xFE && byte3 != 0xFF)//Unicode
                {
                    targetEncoding = Encoding.Unicode;
                }
                if (byte1 == 0xEF && byte2 == 0xBB && byte3 == 0xBF)//UTF8
                {
                    targetEncoding = Encoding.UTF8;
                }
                //恢复seek
                stream.Seek(origPos, SeekOrigin.Begin);

            }
            return targetEncoding;
        }

        /// <summary>
        ///
        /// 判断GB2313与UTF-8的方法
        /// </summary>
        /// <param name="fs"></param>
        /// <returns></returns>

        public static Encoding GetEncoding(Stream fs)
        {

            // Unlike the FileStream overloads, this one reads from the stream's current position
            // and does not restore it. r.Close at the end also closes the stream.
            Encoding reVal = Encoding.Default;



            BinaryReader r = new BinaryReader(fs, Encoding.Default);

            // ReadBytes returns fewer than 4 bytes on a short stream, so the checks below test the
            // length before indexing.
            byte[] ss = r.ReadBytes(4);



            // These checks test only the byte order marks.
            if (ss.Length >= 2 && ss[0] == 0xFE && ss[1] == 0xFF)

            {

                reVal = Encoding.BigEndianUnicode;

            }

            else if (ss.Length >= 2 && ss[0] == 0xFF && ss[1] == 0xFE)

            {

                reVal = Encoding.Unicode;

            }

            else if (ss.Length >= 3 && ss[0] == 0xEF && ss[1] == 0xBB && ss[2] == 0xBF)

            {

                reVal = Encoding.UTF8;

            }

            else

            {

                int i;

                // The length is parsed from its string form. A length above int.MaxValue fails the
                // parse and leaves i at 0, so only the first four bytes are scanned.
                int.TryParse(fs.Length.ToString(), out i);

                // The bytes already read are kept in front of the rest, so the whole content is
                // scanned.
                ss = ss.Concat(r.ReadBytes(i)).ToArray();



                // Content that is pure ASCII also passes IsUTF8Bytes, so it is reported as UTF-8.
                if (IsUTF8Bytes(ss))

                    reVal = Encoding.UTF8;

            }

            r.Close();

            return reVal;

        }

        /// <summary>
        /// 判断是否是不带 BOM 的 UTF8 格式
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>

        private static bool IsUTF8Bytes(byte[] data)
        {

            // charByteCounter is 1 between characters. After a lead byte it holds the sequence
            // length, and each continuation byte lowers it by one.
            int charByteCounter = 1; //计算当前正分析的字符应还有的字节数

            byte curByte; //当前分析的字节.

            for (int i = 0; i < data.Length; i++)
            {

                curByte = data[i];

                if (charByteCounter == 1)
                {

                    if (curByte >= 0x80)
                    {

                        //判断当前

                        while (((curByte <<= 1) & 0x80) != 0)
                        {

                            // Counts the leading 1 bits by shifting within the byte. For example,
                            // 0xE4 (1110 0100) gives 3, so two continuation bytes must follow.
                            charByteCounter++;

                        }

                        //标记位首位若为非0 则至少以2个1开始 如:110XXXXX...........1111110X　

                        if (charByteCounter == 1 || charByteCounter > 6)
                        {

                            // A 10xxxxxx byte in lead position gives 1, and 0xFE or 0xFF give 7 or
                            // 8. All of these reject the data.
                            return false;

                        }

                    }

                }

                else

                {

                    //若是UTF-8 此时第一位必须为1

                    if ((curByte & 0xC0) != 0x80)
                    {

                        // Inside a sequence, every byte must have the form 10xxxxxx.
                        return false;

                    }

                    charByteCounter--;

                }

            }

            if (charByteCounter > 1)
            {

                // Data that ends partway through a multi-byte sequence throws instead of returning
                // false.
                throw new Exception("非预期的byte格式!");

            }

            return true;

        }
        #endregion
    }
}
