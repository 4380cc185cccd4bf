/*
 * Proxy generator whose proxy path is the application root path joined with the service path. Its
 * static helpers look up the service data for a path, either to build an inline proxy script or to
 * report whether the service has any methods.
 */
namespace Galbenia.Web.Ajax {
    using System.Web;
    using Galbenia.Web.Common;
    using Galbenia.Web.Script;
    using Galbenia.Web.Script.Serialization;
    using Galbenia.Web.Script.Services;
    using Galbenia.Web.Handlers;
    using Galbenia.Web.Ajax.Utility;

    internal class WebServiceClientProxyGenerator : ClientProxyGenerator {

        private string _proxyPath;

        internal static string GetInlineClientProxyScript(string path) {
            WebServiceData wsdata = WebServiceData.GetWebServiceData(path);
            WebServiceClientProxyGenerator g = new WebServiceClientProxyGenerator(path);
            return g.GetClientProxyScript(wsdata, false, true);
        }

        /// <summary>
        /// True when the service at the path has at least one method entry.
        /// </summary>
        internal static bool HasWebServiceMethod(string path) {
            return WebServiceData.GetWebServiceData(path).MethodDatas.Count > 0;
        }

        /// <summary>
        /// The stored path is WebUtils.AppRootPath followed by the given path, with no separator
        /// added here.
        /// </summary>
        internal WebServiceClientProxyGenerator(string path) {
            _proxyPath = WebUtils.AppRootPath + path;
        }

        protected override string GetProxyPath() {
            return _proxyPath;
        }
    }
}
