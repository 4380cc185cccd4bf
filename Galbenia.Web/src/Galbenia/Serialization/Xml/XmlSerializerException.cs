using System;
using System.Xml;

namespace Galbenia.Serialization.Xml
{
    /// <summary>
    /// Xml序列化异常
    /// </summary>
    public class XmlSerializerException : Exception
    {
        /// <summary>
        /// 行数
        /// </summary>
        private int lineNumber;
        /// <summary>
        /// 列数
        /// </summary>
        private int linePosition;
        /// <summary>
        /// xml错误文件名
        /// </summary>
        private string filename;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="message">异常消息</param>
        internal XmlSerializerException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="message">异常消息</param>
        /// <param name="lineNumber">行数</param>
        /// <param name="linePosition">列数</param>
        /// <param name="filename">文件名</param>
        internal XmlSerializerException(string message,
            int lineNumber,
            int linePosition,
            string filename)
            : base(message)
        {
            this.lineNumber = lineNumber;
            this.linePosition = linePosition;
            this.filename = filename;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="innerException">核心异常</param>
        internal XmlSerializerException(Exception innerException)
            : base(innerException.Message, innerException)
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="message">异常消息</param>
        /// <param name="innerException">核心异常</param>
        internal XmlSerializerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// 获得异常消息
        /// </summary>
        public override string Message
        {
            get
            {
                XmlException xmlException = this.InnerException as XmlException;

                // what's different from inner exception is that we will use line number and filename instead
                if (xmlException != null)
                {
                    // For a wrapped XmlException the position comes from the reader error itself,
                    // not from the last element the serializer recorded.
                    return base.Message + FormatLineInfo(
                        xmlException.LineNumber, xmlException.LinePosition, xmlException.SourceUri);
                }
                return base.Message + FormatLineInfo(this.lineNumber, this.linePosition, this.filename);
            }
        }


        /// <summary>
        /// 格式化行、列、文件信息
        /// </summary>
        /// <param name="lineNumber">行数</param>
        /// <param name="linePosition">列数</param>
        /// <param name="filename">文件名</param>
        /// <returns>格式化行、列、文件信息</returns>
        private static string FormatLineInfo(int lineNumber, int linePosition, string filename)
        {
            // A line of 0 means no position is known, and then only the bare message is shown.
            if (lineNumber > 0)
            {
                string s = string.Format("，在行 {0}，位置 {1}", lineNumber, linePosition);
                if (!string.IsNullOrEmpty(filename))
                {
                    // A file name appears only when a position is also known.
                    s = string.Format("{0}, 文件“{1}”", s, filename);
                }
                return s;
            }

            return null;
        }

        /// <summary>
        /// 行数
        /// </summary>
        public int LineNumber
        {
            get { return lineNumber; }
            internal set { lineNumber = value; }
        }

        /// <summary>
        /// 列数
        /// </summary>
        public int LinePosition
        {
            get { return linePosition; }
            internal set { linePosition = value; }
        }

        /// <summary>
        /// 错误xml文件名
        /// </summary>
        public string Filename
        {
            get { return filename; }
            internal set { filename = value;}
        }
    }
}
