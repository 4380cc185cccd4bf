/*
 * Serves the generated JavaScript client proxy for the web service at the current app-relative
 * path. Requests with a particular X-ClientType header value get a V5 script built fresh each time
 * and written uncompressed with no cache headers. All other requests use a cached ResourceItem,
 * answer conditional GETs through its last-modified time, and send gzip content when both the item
 * and the request allow it. Any failure is logged with the request and rethrown.
 */
using System;
using System.Collections;
using System.Web;
using System.IO;
using Galbenia.Web.Common;
using Galbenia.Web.Data;
using Galbenia.Web.Handlers;
using Galbenia.Web.Script.Services;

namespace Galbenia.Web.Ajax {
    internal class WebClientProxyHandler : IHttpHandler {
        /// <summary>
        /// Keyed by app-relative path with the leading "~/" removed. Synchronized allows the
        /// unlocked read in GetItem. Entries are never removed, so a path's script lives for the
        /// app domain's lifetime. The V5 proxy is kept under the path plus "?v5".
        /// </summary>
        static readonly Hashtable itemCache = Hashtable.Synchronized(new Hashtable());

        public void ProcessRequest(HttpContext context) {
            try {
                if (context == null) {
                    throw new ArgumentNullException("context");
                }
                System.Web.HttpResponse httpResp = context.Response;
                httpResp.Clear();
                // Substring(2) strips the leading "~/", so "~/x/y" becomes "x/y", the form used as
                // the cache key and the service lookup path.
                string path = context.Request.AppRelativeCurrentExecutionFilePath.Substring(2);//AppRelativeCurrentExecutionFilePath "~/js/app/aaaa"
                ResourceItem item;
                // This branch bypasses itemCache and the Last-Modified handling, so the script is
                // regenerated on every such request.
                if(context.Request.Headers["X-ClientType"]=="Rokh")
                {
                    WebServiceData wsdata = WebServiceData.GetWebServiceData(path);
                    V5WebServiceClientProxyGenerator g = new V5WebServiceClientProxyGenerator(path);
                    string script2 = g.GetClientProxyScript(wsdata, false, false);
                    httpResp.Write(script2);
                    return;
                }
                item = GetItem(context, path);
                // The body and Last-Modified header are written only when the request is not a
                // conditional hit against the item's time.
                if (!WebUtils.IsRequestNotModified(context, item.LastModifiedTime)) {
                    WebUtils.SetCacheLastModified(context, item.LastModifiedTime, false);
                    httpResp.ContentType = item.ContentType;
                    // Gzip is used only when the item allows it and ResourceHandler also permits
                    // it for this request; otherwise the uncompressed stream is sent.
                    if (item.CompressionEnabled && ResourceHandler.IsCompressionEnabled(context, false)) {
                        httpResp.AddHeader("Content-encoding", "gzip");
                        item.GzipContent.WriteTo(httpResp.OutputStream);
                    }
                    else {
                        item.Content.WriteTo(httpResp.OutputStream);
                    }
                }
            } catch (Exception err) {
                InternalUtils.LogError("资源请求出错", err, context.Request);
                throw;
            }
        }

        /// <summary>
        /// Double-checked lookup: the unlocked read serves cached items, and the second read under
        /// the lock makes concurrent first requests for a key generate the script once. The lock is
        /// held while generating, so other uncached paths wait too. Example: path "svc/Foo" with
        /// query "?v5=1" uses the key "svc/Foo?v5".
        /// </summary>
        internal static ResourceItem GetItem(HttpContext context, string path) {
            string key = string.IsNullOrEmpty(context.Request.QueryString["v5"]) ? path : path + "?v5";
            ResourceItem item = (ResourceItem)itemCache[key];
            if (item == null) {
                lock (itemCache) {
                    item = (ResourceItem)itemCache[key];
                    if (item == null) {
                        item = DoGetItem(context, path);
                        itemCache[key] = item;
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// The last-modified time comes from the assembly that declares the service type, so the
        /// conditional-GET validator changes only when that assembly's modified time does.
        /// </summary>
        private static ResourceItem DoGetItem(HttpContext context, string path) {
            WebServiceData wsdata = WebServiceData.GetWebServiceData(path);
            DateTime lastModifiedTime = InternalUtils.GetAssemblyModifiedTime(wsdata.TypeData.Type.Assembly);
            string script;
            if (string.IsNullOrEmpty(context.Request.QueryString["v5"]))
            {
                WebServiceClientProxyGenerator g = new WebServiceClientProxyGenerator(path);
                script = g.GetClientProxyScript(wsdata);
            }
            else
            {
                V5WebServiceClientProxyGenerator g = new V5WebServiceClientProxyGenerator(path);
                script = g.GetClientProxyScript(wsdata, true, false);
            }
            MemoryStream ms = new MemoryStream();
            JavaScriptResouce.WriteContent(ms, script);
            // The stream is rewound after writing so it is at its start when handed to
            // ResourceItem.
            ms.Position = 0;

            return new ResourceItem(context, path, new ResourceType(@"application/x-javascript; charset=utf-8"), ms, true, lastModifiedTime);
        }

        /// <summary>
        /// A new instance is used for each request; the handler keeps no per-request state in
        /// fields.
        /// </summary>
        public bool IsReusable {
            get { return false; }
        }
    }
}
