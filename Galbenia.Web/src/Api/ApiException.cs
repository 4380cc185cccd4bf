using System;

namespace Galbenia.Web.Api
{
    /// <summary>
    /// Api扩展方法
    /// </summary>
    public static class ApiCodeExceptionExtensions
    {
        /// <summary>
        /// 抛出自定义api异常
        /// </summary>
        /// <param name="apiCode"></param>
        /// <param name="msg"></param>
        public static void ThrowExcption(this ApiCode apiCode, string msg)
        {
            // Code_Str is the enum member name; for a value with no defined member, ToString gives
            // the number instead.
            throw new ApiException((int)apiCode, apiCode.ToString(), msg);
        }
        /// <summary>
        /// 获取自定义api异常对象
        /// </summary>
        /// <param name="apiCode"></param>
        /// <param name="msg"></param>
        public static ApiException Excption(this ApiCode apiCode, string msg)
        {
            return new ApiException((int)apiCode, apiCode.ToString(), msg);
        }
        /// <summary>
        /// 抛出自定义api异常
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="apiCode"></param>
        /// <param name="msg"></param>
        public static ApiException ThrowExcption(this ApiException ex, ApiCode apiCode, string msg)
        {
            // This does not throw: it overwrites the code, name and message on the given instance
            // and returns that same instance, so the caller throws it.
            ex.Code = (int)apiCode;
            ex.Code_Str = apiCode.ToString();
            ex.Msg = msg;
            return ex;
        }
    }

    /// <summary>
    /// Api异常
    /// </summary>
    public class ApiException : Exception
    {
        /// <summary>
        /// 初始化Api异常
        /// </summary>
        public ApiException()
        {

        }
        /// <summary>
        /// 代码
        /// </summary>
        public int Code { get; set; }
        /// <summary>
        /// 代码对应的名称
        /// </summary>
        public string Code_Str { get; set; }
        /// <summary>
        /// 信息
        /// </summary>
        public string Msg { get; set; }

        /// <summary>
        /// 初始化带参构造Api异常
        /// </summary>
        /// <param name="code"></param>
        /// <param name="code_Str"></param>
        /// <param name="msg"></param>
        public ApiException(int code, string code_Str, string msg) : base(msg)
        {
            // Message returns Msg, not the text passed to base, so changing Msg afterwards (as the
            // extension above does) changes Message too. With the parameterless constructor,
            // Message is null.
            this.Code = code;
            this.Code_Str = code_Str;
            this.Msg = msg;
        }
        /// <summary>
        /// 初始化带参构造Api异常
        /// </summary>
        /// <param name="code_Str"></param>
        /// <param name="msg"></param>
        public ApiException(string code_Str, string msg) : this(-1, code_Str, msg)
        {

        }
        /// <summary>
        /// 异常信息
        /// </summary>
        public override string Message => Msg;
    }
}
