/*
 * Resolves a page resource from an assembly. The registered assembly is looked up by name and the
 * resource path is built as "assemblyName/pageName". A missing stream is turned into an HTTP 404
 * instead of a null return.
 */
using Galbenia.Diagnostics;
using System.Web;
using System.IO;
using Galbenia.Web.Utils;

namespace Galbenia.Web.Pages
{
    /// <summary>
    /// 资源文件加载
    /// </summary>
    public class FileLoadResource : IPageLoadResource
    {

        #region IPageLoadResource 成员

        public Stream Load(string assemblyName, string pageName, out string resourceFilePath)
        {
            var asem= ResourceUtils.GetAssembly(assemblyName);//先尝试查找已经注册的
            // For example, assembly "Shop" and page "list.htm" give "Shop/list.htm".
            var fmt = string.Format("{0}/{1}", assemblyName, pageName);
            resourceFilePath = fmt;
            var stream= ResourceUtils.LoadResourceStream(asem, resourceFilePath);
            if (stream == null)
            {
                throw ThrowException.CreateHttpContext404(HttpContext.Current, string.Format("资源“{0}”没找到", resourceFilePath), null);
            }
            return stream;
        }

        #endregion
    }
}
