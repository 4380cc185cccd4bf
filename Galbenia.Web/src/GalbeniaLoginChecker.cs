/*
 * Login check backed by LoginPageInfo. The LoginValidationInfo overload returns null when the user
 * is logged in, and otherwise a BusinessLoginInfo with IsLogin false and the message. The context
 * overload always throws NotSupportedException.
 */
using Galbenia.Dependency;
using Galbenia.Web.Script;
using System;

namespace Galbenia.Web
{
    internal class GalbeniaLoginChecker : ILoginValidation
    {
        /// <summary>
        /// 校验登录的方法
        /// 已登录时返回null,未登录时返回带错误消息的登录信息
        /// </summary>
        public BusinessLoginInfo CheckHasLogin(LoginValidationInfo validationInfo)
        {
            if (!LoginPageInfo.CheckHasLogin(validationInfo.HttpContext, validationInfo.NeedLogin, out var msg))
            {
                return new BusinessLoginInfo { IsLogin = false, ErrorInfo = msg };
            }

            return null;
        }


        public BusinessLoginInfo CheckHasLogin(System.Web.HttpContext context, bool needLogin, bool isAsyncRequest, object data = null)
        {
            throw new NotSupportedException();
        }
    }
}
