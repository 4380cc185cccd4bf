/*
 * Two Controller subclasses expose the current HttpResponse and fix its caching policy during
 * Initialize. BinaryContent sets NoCache, while FileContent sets Public cacheability, and each
 * runs the base Initialize before setting the policy.
 */
using System.Web;
using Galbenia.Web.Script;

namespace Galbenia.Web
{
    /// <summary>
    /// 响应流处理
    /// </summary>
    public class BinaryContent : Controller
    {
        public HttpResponse Response
        {
            get { return this.HttpContext.Response; }
        }
        public override void Initialize()
        {
            base.Initialize();
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
        }
    }
    /// <summary>
    /// 文件响应流处理
    /// </summary>
    public class FileContent : Controller
    {
        public HttpResponse Response
        {
            get { return this.HttpContext.Response; }
        }
        public override void Initialize()
        {
            base.Initialize();
            Response.Cache.SetCacheability(HttpCacheability.Public);
        }
    }
}
