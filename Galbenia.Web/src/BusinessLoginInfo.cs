using System;

namespace Galbenia.Web
{
    /// <summary>
    /// Result of a login check. GalbeniaLoginChecker returns one only when the check fails, and null
    /// otherwise.
    /// </summary>
    [Serializable]
    public class BusinessLoginInfo
    {

        /// <summary>
        /// 是否登录
        /// </summary>
        public bool IsLogin;

        /// <summary>
        /// 如果没有登入。此处为错误消息
        /// </summary>
        public string ErrorInfo;

        /// <summary>
        /// 跳转路径
        /// </summary>
        public string ResponseRedirect;
    }
}
