/*
 * Response envelope with numeric and string codes, a message and a result. The extension methods
 * test it for success and serialize only its result.
 */
using System;

namespace Galbenia.Web.Api
{
    /// <summary>
    /// Api请求响应
    /// </summary>
    [Serializable]
    public class ApiResponse
    {
        public ApiResponse(string code_Str, string msg, object result)
        {
            // Constructors that take a string code have no enum value, so they set the numeric
            // Code to -1.
            Code = -1;
            Code_Str = code_Str;
            Msg = msg;
            Result = result;
        }

        public ApiResponse(string code_Str, string msg,string result)
        {
            Code = -1;
            Code_Str = code_Str;
            Msg = msg;
            Result = result;
        }

        public ApiResponse(ApiCode code, string msg, string result)
        {
            this.Code = (int)code;
            this.Code_Str = code.ToString();
            this.Msg = msg;
            this.Result = result;
        }

        public ApiResponse(ApiCode code, string msg, object result)
        {
            this.Code = (int)code;
            this.Code_Str = code.ToString();
            this.Msg = msg;
            this.Result = result;
        }

        /// <summary>
        /// Result stays null with this constructor, so ToResultJsonString returns an empty string.
        /// </summary>
        public ApiResponse(ApiCode code, string msg)
        {
            this.Code = (int)code;
            this.Code_Str = code.ToString();
            this.Msg = msg;
        }

        public ApiResponse(ApiCode code)
        {
            this.Code = (int)code;
            this.Code_Str = code.ToString();
            this.Msg = "";
        }


        /// <summary>
        /// 错误码
        /// </summary>
        public int Code { get; set; }
        /// <summary>
        /// 错误码（字符串）
        /// </summary>
        public string Code_Str { get; set; }
        /// <summary>
        /// 响应信息
        /// </summary>
        public string Msg { get; set; } = string.Empty;
        /// <summary>
        /// 响应数据
        /// </summary>
        public object Result { get; set; }

    }
    /// <summary>
    /// API响应对象
    /// </summary>
    public static class ApiResponseExtension
    {
        /// <summary>
        /// Compares the trimmed code case-insensitively with "SUCCESS", so " success " counts as
        /// success; a null response returns false.
        /// </summary>
        public static bool IsSuccess(this ApiResponse response)
        {
            if (response == null)
                return false;
            return (response.Code_Str.Trim().ToUpper() == "SUCCESS".Trim().ToUpper());
        }

        /// <summary>
        /// Returns an empty string for a null response or result. Otherwise only Result is
        /// serialized with Newtonsoft.Json, without the code or the message.
        /// </summary>
        public static string ToResultJsonString(this ApiResponse response)
        {
            if (response == null)
                return string.Empty;
            if (response.Result == null)
                return string.Empty;
            return Newtonsoft.Json.JsonConvert.SerializeObject(response.Result);
        }
    }
}
