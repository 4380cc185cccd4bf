/*
 * Rewrites stylesheet references written as url("...") so they resolve against the folder of the
 * requested URL, or against a host supplied by the skin provider, then re-encodes the text with
 * the default encoding.
 */
using System.IO;
using System.Text;
using System.Web;
using Galbenia.Web.Common;
using Galbenia.Web.Themes;

namespace Galbenia.Web.Handlers
{
   internal class StyleSheetResouce : ResourceType
   {
      internal StyleSheetResouce(string contentType) : base(contentType)
      {
      }

      internal override MemoryStream Process(HttpContext context, string url, MemoryStream content)
      {
         string basePath = context.Request.RawUrl;
         int slashIndex = basePath.LastIndexOf('/');
         if(slashIndex >= 0)
         {
            basePath = basePath.Substring(0, slashIndex + 1);
         }
         if(ThemeManager.ISkinProvider != null)
         {
            string processHost = ThemeManager.ISkinProvider.GetProcessHost(basePath);
            if(!string.IsNullOrEmpty(processHost))
            {
               basePath = processHost;
            }
         }
         string css = JavaScriptResouce.ReadScript(content);
         // Only the double-quoted url(" form changes; for RawUrl "/res.axd?r=Asm/a.css" the prefix
         // is "/res.axd?r=Asm/", so url("img/x.png") becomes url("/res.axd?r=Asm/img/x.png").
         css = css.Replace("url(\"", "url(\"" + basePath);
         return new MemoryStream(InternalUtils.DefaultEncoding.GetBytes(css));
      }
   }
}
