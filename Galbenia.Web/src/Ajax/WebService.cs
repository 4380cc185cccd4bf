/*
 * Base classes for web services. WebService and WebServiceWithoutSession differ only in the
 * EnableSession value of their WebService attribute. WebServiceBase exposes the current
 * HttpContext and its Application, Server and Session.
 */
namespace Galbenia.Web.Ajax {
    using System;
    using System.Web;
    using System.Web.SessionState;

    [WebService(EnableSession=true)]
    public class WebService : WebServiceBase {
    }

    [WebService(EnableSession=false)]
    public class WebServiceWithoutSession : WebServiceBase {
    }

    public class WebServiceBase {
        private HttpContext context;

        /// <summary>
        /// Captures HttpContext.Current on first access and reuses it afterwards; throws
        /// InvalidOperationException when there is no current context, which also makes
        /// Application, Server and Session throw.
        /// </summary>
        public HttpContext HttpContext {
            get {
                if (context == null) {
                    context = System.Web.HttpContext.Current;
                }
                if (context == null) {
                    throw new InvalidOperationException("找不到 HttpContext");
                }
                return context;
            }
        }

        public HttpApplicationState Application {
            get { return HttpContext.Application; }
        }

        public HttpServerUtility Server {
            get { return HttpContext.Server; }
        }

        public HttpSessionState Session {
            get { return HttpContext.Session; }
        }
    }
}
