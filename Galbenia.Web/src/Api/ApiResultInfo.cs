using System;

namespace Galbenia.Web.Api
{
    /// <summary>
    /// Api请求响应
    /// </summary>
    [Serializable]
    public class ApiResultInfo
    {
        /// <summary>
        /// 请求响应
        /// </summary>
        public ApiResultInfo()
        {
            
        }

        /// <summary>
        /// 请求响应
        /// </summary>
        /// <param name="code"></param>
        /// <param name="msg"></param>
        public ApiResultInfo(string code, string msg):this(code, msg, string.Empty)
        {

        }

        /// <summary>
        /// 请求响应
        /// </summary>
        /// <param name="code"></param>
        /// <param name="msg"></param>
        /// <param name="content"></param>
        public ApiResultInfo(string code, string msg,string content)
        {
            // Only these constructors set TimeStamp; the parameterless one leaves it null.
            Init(code, msg, content);
            
        }

        private void Init(string code, string msg, string content)
        {
            Code = code;
            Msg = msg;
            Content = content;
            // Local time with milliseconds, in the "yyyy-MM-dd HH:mm:ss.fff" pattern.
            TimeStamp = DateTime.Now.FormatCN("yyyy-MM-dd HH:mm:ss.fff");
        }


        /// <summary>
        /// 响应码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 响应消息
        /// </summary>
        public string Msg { get; set; }
        /// <summary>
        /// 签名
        /// </summary>
        public string Sign { get; set; }
        /// <summary>
        /// 签名类型
        /// </summary>
        public string SignType { get; set; } = "RSA2";
        /// <summary>
        /// These defaults are serialized unless overwritten; results built by the gateway keep them
        /// and leave Sign null.
        /// </summary>
        public string EncryType { get; set; } = "AES";
        public bool IsEncry { get; set; } = true;
        /// <summary>
        /// 内容
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// 响应时间
        /// </summary>
        public string TimeStamp { get; set; }
        
    }
}
