/*
 * Posts JSON over HTTP and returns the response body as a string. DoPost gets a request from
 * GetWebRequest, which applies the shared settings and this instance's Timeout. It then writes the
 * encoded body and reads the reply through GetResponseAsString.
 */
using System.Text;
using System.IO;
using System.Net;
using Galbenia.Web.Common;

namespace Galbenia.Web.Utils {
	/// <summary>
	/// Http网络操作类
	/// </summary>
	public sealed class HttpUtils {
        /// <summary>
        /// Request timeout in milliseconds, 120 seconds by default. A new value applies to requests
        /// created after it is set.
        /// </summary>
        private int _timeout = 120 * 1000; //120秒

        public int Timeout {
            get { return _timeout; }
            set { _timeout = value; }
        }

        /// <summary> 
        /// 提交JSON数据 
        /// </summary> 
        /// <param name="url">提交地址</param> 
        /// <param name="jsonBody">JSON数据</param> 
        /// <param name="charset">编码方式(如"UTF-8")</param> 
        /// <returns>请求结果</returns> 
        public string DoPost(string url, string jsonBody, string charset) {
            HttpWebRequest req = GetWebRequest(url, "POST");
            req.ContentType = "application/json;charset=" + charset;
            // The same charset names the body's byte encoding and appears in the Content-Type
            // header, so the server decodes the body with the encoding that produced it.
            byte[] bytes = System.Text.Encoding.GetEncoding(charset).GetBytes(jsonBody);

            System.IO.Stream reqStream = req.GetRequestStream();
            reqStream.Write(bytes, 0, bytes.Length);
            reqStream.Close();

            using (System.Net.HttpWebResponse rsp = (System.Net.HttpWebResponse)req.GetResponse()) {
                // The response is decoded with the charset the server declares, falling back to
                // the request charset when none is given.
                System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(string.IsNullOrEmpty(rsp.CharacterSet) ? charset : rsp.CharacterSet);
                return GetResponseAsString(rsp, encoding);
            }
        }

        public HttpWebRequest GetWebRequest(string url, string method) {
            HttpWebRequest req = (System.Net.HttpWebRequest)WebRequest.Create(url);
            // Turning off Expect: 100-continue sends the POST body right after the headers instead
            // of waiting for the server's go-ahead.
            req.ServicePoint.Expect100Continue = false;
            req.Method = method;
            req.KeepAlive = true;
            req.UserAgent = "Galbenia3Net";
            req.Timeout = _timeout;
            return req;
        }

        /// <summary>
        /// Reads the body one character at a time and drops every '\0'. The finally block closes
        /// the reader, the stream and the response whether or not reading failed.
        /// </summary>
        private string GetResponseAsString(HttpWebResponse rsp, System.Text.Encoding encoding) {
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            Stream stream = null;
            StreamReader reader = null;

            try {
                // 以字符流的方式读取HTTP响应
                stream = rsp.GetResponseStream();
                reader = new StreamReader(stream, encoding);

                // 按字符读取并写入字符串缓冲

                int ch = -1;
                while ((ch = reader.Read()) > -1) {
                    // 过滤结束符
                    char c = (char)ch;
                    if (c != '\0') {
                        result.Append(c);
                    }
                }
            } finally {
                // 释放资源
                if (reader != null) reader.Close();
                if (stream != null) stream.Close();
                if (rsp != null) rsp.Close();
            }

            return result.ToString();
        }
	}
}
