/*
 * Chooses the handler for each request and defines the method-level attributes that web service
 * methods carry. GetHandler sends a request whose PathInfo is the client-proxy suffix to
 * WebClientProxyHandler, which writes generated script, and passes every other request to
 * AjaxHandler.CreateHandler. WebMethodAttribute holds per-method flags for login, session and
 * read-only session, and an API name that can be filled in from the method's type and name.
 */
namespace Galbenia.Web.Ajax {
    using System;
    using System.Web;
    using Galbenia.Web.Script;
    using Galbenia.Web.Handlers;
    using Galbenia.Web.Script.Services;
    using System.Reflection;

    // We deprecated IReadOnlySessionState from HandlerFactory.
    // Thus the actual readonly attribute depends on the
    // [AspNetSessionState(SessionEnableState.ReadOnly)] attribute
    // in the web service itself.

    public class AjaxHandlerFactory : IHttpHandlerFactory {
        internal const string ClientProxyRequestPathInfo = @"/js";

        public IHttpHandler GetHandler(HttpContext context, string requestType, string url, string pathTranslated) {
            if (context == null) {
                throw new ArgumentNullException("context");
            }
            // The comparison ignores case, so "/JS" also matches, but "/js/" or "/js/x" do not.
            if (IsClientProxyRequest(context.Request.PathInfo)) {// 这块动态生成 js代理
                return new WebClientProxyHandler();
            }
            return AjaxHandler.CreateHandler(context);
        }

        /// <summary>
        /// Handlers are not pooled or tracked, so there is nothing to release.
        /// </summary>
        public void ReleaseHandler(IHttpHandler handler) {
        }

        
        private static bool IsClientProxyRequest(string pathInfo) {
            return string.Equals(pathInfo, ClientProxyRequestPathInfo, StringComparison.OrdinalIgnoreCase);
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class WebMethodAttribute : Attribute {
        private bool enableSession;
        private bool needLogin; 
        private bool readOnlySession;
        private string apiName;

        /// <summary>
        /// By default a login is required, read-only session follows
        /// Settings.DefaultReadonlySession, and EnableSession stays false.
        /// </summary>
        public WebMethodAttribute() {
            this.needLogin = true;
            this.readOnlySession = Settings.DefaultReadonlySession;
        }

        /// <summary>
        /// This overload does not chain to this(), so it repeats the same defaults itself before
        /// storing the name.
        /// </summary>
        public WebMethodAttribute(string apiName)
        {
            this.needLogin = true;
            this.readOnlySession = Settings.DefaultReadonlySession;
            this.apiName = apiName;
        }
        public WebMethodAttribute(bool enableSession)
            : this() {
            EnableSession = enableSession;
        }

        public string ApiName {
            get { return apiName; }
        }
        
        public bool EnableSession {
            get { return enableSession; }
            set { enableSession = value; }
        }

        public bool ReadOnlySession {
            get { return readOnlySession; }
            set { readOnlySession = value; }
        }

        public bool NeedLogin
        {
            get { return needLogin; }
            set { needLogin = value; }
        }
        
        /// <summary>
        /// Only fills the name when none was given, so a name passed to the constructor is kept.
        /// For example, method Save on type A.B.Svc gives "A.B.Svc.Save".
        /// </summary>
        public void SetDefalutApiName(MethodInfo method)
        {
            if (string.IsNullOrEmpty(this.apiName))
            {
                this.apiName = this.apiName + method.DeclaringType.FullName + "." + method.Name;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NeedSyncProxyAttribute : Attribute {
    }
}
