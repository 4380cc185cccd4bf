using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System;

namespace Galbenia.Web
{
    /// <summary>
    /// Input to ILoginValidation.CheckHasLogin. GalbeniaLoginChecker reads only HttpContext and
    /// NeedLogin.
    /// </summary>
    [Serializable]
    public class LoginValidationInfo
    {
        /// <summary>
        /// http上下文情况
        /// 在mvc项目中为System.Web.HttpContext
        /// </summary>
        public System.Web.HttpContext HttpContext { get; set; }

        /// <summary>
        /// 是否需要校验登录
        /// </summary>
        public bool NeedLogin { get; set; }

        /// <summary>
        /// 当前请求是否进入的时异步方法
        /// </summary>
        public bool IsAsyncRequest { get; set; }

        /// <summary>
        /// script上下文
        /// 在当前业务框架时间脚本页面中SimpleControllerBase类为基础的上下文信息
        /// </summary>
		public ScriptContext ScriptContext { get; set; }

        /// <summary>
        /// 当前控制设计 type
        /// </summary>
        public Type ControllerType { get; set; }

        /// <summary>
        /// 是否为Ajax请求
        /// </summary>
        public bool IsAjax { get; set; }

        public WebServiceMethodData WebServiceMethodData { get; set; }
        
        
    }
}
