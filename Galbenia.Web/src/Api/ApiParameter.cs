/*
 * Reads API call fields from the request's form, using lower-case keys, into properties. Missing
 * values fall back to defaults or to alternative keys, and a parsed ApiMethodInfo is built from
 * the method name.
 */
using System;
using Galbenia.Web.Validation;
using System.Collections.Specialized;
using System.Web;

namespace Galbenia.Web.Api
{
    /// <summary>
    /// API 参数对象
    /// </summary>
    [Serializable]
    public class ApiParameter
    {
        public ApiParameter()
        {
            
        }

        /// <summary>
        /// Api参数
        /// </summary>
        /// <param name="request"></param>
        public ApiParameter(HttpRequest request)
        {
            NameValueCollection apiParameter = request.Form;

            if (apiParameter == null)
            { 
                ApiCodeExceptionExtensions
                    .ThrowExcption(ApiCode.ArgsError, "Api缺少必要的请求参数");
            }

            Sign = apiParameter["sign"];
            // A missing or blank "encrytype" keeps "AES".
            EncryType = GetValue(apiParameter, "encrytype", "AES");
            IsEncry = convertToIsEncry(apiParameter);
            AppID = apiParameter["appid"];
            // "appkey" takes priority, then "appsecret", then an empty string.
            AppKey = apiParameter["appkey"] 
                     ?? apiParameter["appsecret"] 
                     ?? "";
            // The name is taken from "methodname" or else "method" and lower-cased, so
            // "Order.Query" becomes "order.query"; it stays null when both keys are absent.
            MethodName = getMethodName(apiParameter);
            Version = apiParameter["version"];
            SignType = apiParameter["signtype"];
            Timestamp = apiParameter["timestamp"];
            ContentType = request.ContentType;
            Content = apiParameter["content"];
            Body = Content;
            MethodType = request.HttpMethod;
            Token = apiParameter["token"];
            AESKey = apiParameter["aeskey"];
            Files = request.Files;
            CompanyName = apiParameter["companyname"] ?? "";
            AccountName = apiParameter["accountname"] ?? "";
            // Convert.ToInt32 gives 0 for a missing userid and throws FormatException for
            // non-numeric text.
            UserId = Convert.ToInt32(apiParameter["userid"]); ;
            // ApiMethod is replaced only when a method name is present; otherwise it keeps its
            // empty default.
            if (MethodName != null)
            {
                string[] paths = MethodName.Split(
                      new char[] { '.' },
                      StringSplitOptions.RemoveEmptyEntries);

                ApiMethod = new ApiMethodInfo(MethodName);
            }
        }

        /// <summary>
        /// Trimmed, case-insensitive "1" or "true" give true, and any other non-blank value such as
        /// "yes" gives false. A blank or missing value defaults to true.
        /// </summary>
        private bool convertToIsEncry(NameValueCollection apiParameter)
        {
            return GetValue(apiParameter, "isencry", true);
        }

        private string getMethodName(NameValueCollection apiParameter)
        {
            return (apiParameter["methodname"] ??
                   apiParameter["method"])?.ToLower();
        }

        /// <summary>
        /// Blank values and conversion failures both return the default. GetValue(items, "n", 5)
        /// gives 5 when "n" is "abc".
        /// </summary>
        private T GetValue<T>(NameValueCollection items, string key, T defaultValue)
        {
            try
            {
                var val = items[key];
                if (string.IsNullOrWhiteSpace(val))
                { 
                    return defaultValue;
                }

                if (typeof(T) == typeof(bool))
                {
                    val=val.ToLower().Trim();
                    var res = val == "1" || val=="true";
                    return (T)Convert.ChangeType(res, typeof(T));
                }

                return (T)Convert.ChangeType(val, typeof(T));

            }
            catch
            {
                return defaultValue;
            }
            
        }

     /// <summary>
        /// 请求格式
        /// </summary>
        public string Format { get; set; } = "json";
        /// <summary>
        /// 请求使用的编码格式,如utf-8
        /// </summary>
        public string Charset { get; set; } = "utf-8";
        /// <summary>
        /// 加密格式
        /// </summary>
        public string EncryType { get; set; } = "AES";

        /// <summary>
        /// 是否采用了加密
        /// </summary>
        public bool IsEncry { get; set; } = true;

        /// <summary>
        /// API接口名
        /// </summary>
        public string MethodName { get; set; }
        /// <summary>
        /// 应用ID，能唯一标识一个应用，由服务网关颁发
        /// </summary>
        public string AppID { get; set; }

        /// <summary>
        /// 客户端提供给服务端用来初始解密的Key
        /// </summary>
        public string AppKey { get; set; }


        /// <summary>
        /// 客户端和服务商协商好的加密Key
        /// </summary>
        public string AESKey { get; set; }

        /// <summary>
        /// 保证请求有效期（15分钟），格式：yyyy-MM-dd HH:mm:ss
        /// </summary>
        public string Timestamp { get; set; }

 
        /// <summary>
        /// 表单传输内容类型，如：application/json; charset=utf-8或multipart/form-data
        /// 其中：application/json模式，Body为正文，Files为空；
        /// 反之，Body为空，通过Files获取文件
        /// </summary>
        public string ContentType { get; set; } = "application/json; charset=utf-8";
        /// <summary>
        /// Api版本号
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// 签名类型
        /// </summary>
        public string SignType { get; set; }
        /// <summary>
        /// 请求签名
        /// </summary>
        public string Sign { get; set; }

        /// <summary>
        /// 加密后的请求参数，此时不能方法数据解析
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 请求正文
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// 会话Token，第三方授权接口必填
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// Http请求方式
        /// </summary>
        public string MethodType { get; set; }
        /// <summary>
        /// API视图模型
        /// </summary>
        public ApiMethodInfo ApiMethod { get; set; } = new ApiMethodInfo();
        /// <summary>
        /// ApiKey
        /// </summary>
        public ApiInfoDto ApiInfo { get; set; } = new ApiInfoDto();

        /// <summary>
        /// 校验结果
        /// </summary>
        public ValidationResult ValidationResult { get; set; }
        /// <summary>
        /// ACT3,企业名称
        /// </summary>
        public string CompanyName { get; set; }
        /// <summary>
        /// ACT3,用户名称
        /// </summary>
        public string AccountName { get; set; }
   
        /// <summary>
        /// 文件集合
        /// </summary>
        public HttpFileCollection Files { get; set; }

        public int UserId { get;set; }


    }
}
