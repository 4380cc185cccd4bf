/*
 * Holds process-wide login settings registered at startup and decides per request whether the user
 * counts as logged in. A user is logged in when the registered session variable is non-null; an
 * optional alternate login may set it, and an optional business login may then overrule the result
 * and add an error message. All state is static, so a Register call affects every later request.
 */
using System;
using System.Web;
using System.Web.SessionState;

namespace Galbenia.Web.Script {
    internal static class LoginPageInfo {

        private const string __HasCheckAlternateLoginContextKey = "__HasCheckAlternateLogin";

        private static string _loginPageUrl;
        private static string _sessionVarName;
        private static IAlternateLogin _alternateLogin;
        private static IBusinessLogin _businessLogin;

        /// <summary>
        /// Both values are required, and IsRegistered becomes true only after this succeeds. The
        /// longer overloads chain through here, so calling a shorter overload later does not clear
        /// an alternate or business login set earlier.
        /// </summary>
        public static void Register(string loginPageUrl, string sessionVarName) {
            if (string.IsNullOrEmpty(loginPageUrl))
                throw new ArgumentNullException("loginPageUrl");
            if (string.IsNullOrEmpty(sessionVarName))
                throw new ArgumentNullException("sessionVarName");

            _loginPageUrl = loginPageUrl;
            _sessionVarName = sessionVarName;
        }
        public static void Register(string loginPageUrl, string sessionVarName, IAlternateLogin alternateLogin) {
            Register(loginPageUrl, sessionVarName);
            _alternateLogin = alternateLogin;
        }
        public static void Register(string loginPageUrl, string sessionVarName, IAlternateLogin alternateLogin, IBusinessLogin businessLogin) {
            Register(loginPageUrl, sessionVarName, alternateLogin);
            _businessLogin = businessLogin;
        }


        /// <summary>
        /// 检查登陆
        /// </summary>
        /// <param name="context"></param>
        /// <param name="needLogin">若否，只检查一次登陆，这必然返回true。若是，则返回是否登陆。</param>
        /// <param name="responseError">可能返回错误信息</param>
        internal static bool CheckHasLogin(HttpContext context, bool needLogin, out string responseError) {
            HttpSessionState session = context.Session;

            // Required login: throws without a session or registration, tries the alternate login
            // when the session variable is missing, then lets the business login override the
            // result once the user is in.
            if (needLogin) {
                if (session == null)
                    throw new InvalidOperationException("找不到 Session");
                if (!IsRegistered)
                    throw new InvalidOperationException("使用[NeedLogin]要求通过Global.asax.cs调用Page.RegisterLoginPage");

                bool hasLogin = GetHasLogin(session);
                if (!hasLogin && _alternateLogin != null) {
                    _alternateLogin.CheckAlternateLogin(context);
                    hasLogin = GetHasLogin(session);
                }

                string error = null;
                if (hasLogin && _businessLogin != null) {
                    BusinessLoginInfo info = _businessLogin.GetLoginInfo(context);
                    // A null info keeps the session-based result and leaves the error null.
                    if (info != null) {
                        error = info.ErrorInfo;
                        hasLogin = info.IsLogin;
                    }
                }

                responseError = error;
                return hasLogin;
            }
            else {
                // Optional login: the alternate login runs at most once per request and only when
                // registered and not yet logged in; the flag check comes last, so it is set only
                // when the other conditions hold.
                if (session != null && _alternateLogin != null && IsRegistered && !GetHasLogin(session) && !GetHasCheckAlternateLogin(context)) {
                    _alternateLogin.CheckAlternateLogin(context);
                }

                responseError = null;
                return true;
            }
        }
        /// <summary>
        /// Test-and-set on HttpContext.Items: the first call in a request sets the flag and returns
        /// false, and later calls return true.
        /// </summary>
        private static bool GetHasCheckAlternateLogin(HttpContext context) {
            if (context.Items.Contains(__HasCheckAlternateLoginContextKey))
                return true;
            context.Items[__HasCheckAlternateLoginContextKey] = true;
            return false;
        }
        /// <summary>
        /// Returns false when no session variable name is set.
        /// </summary>
        internal static bool InternalGetHasLogin(HttpSessionState session) {
            return _sessionVarName != null && GetHasLogin(session);
        }
        private static bool GetHasLogin(HttpSessionState session) {
            return session != null && session[_sessionVarName] != null;
        }

        private static bool IsRegistered {
            get {
                return _loginPageUrl != null && _sessionVarName != null;
            }
        }

        public static string LoginPageUrl {
            get { return _loginPageUrl; }
        }


        /// <summary>
        /// The setter changes only the session key; IsRegistered also needs a login URL from
        /// Register.
        /// </summary>
        internal static string SessionVarName {
            get { return _sessionVarName; }
            set { _sessionVarName = value; }
        }

    }
}
