using System.IO;
using System.Text;
using System.Web;
using Galbenia.Web.Common;
using Galbenia.Web.Themes;

namespace Galbenia.Web.Handlers
{
   /// <summary>
   /// Style sheet type that prefixes every url(" reference with the request's directory, or the
   /// skin provider's host when one is given.
   /// </summary>
   internal class StyleSheetResouce : ResourceType
   {
      internal StyleSheetResouce(string contentType) : base(contentType)
      {
      }

      internal override MemoryStream Process(HttpContext context, string url, MemoryStream content)
      {
         string text = context.Request.RawUrl;
         int num = text.LastIndexOf('/');
         if(num >= 0)
         {
            // Keeps the trailing slash, so "/res/a.css" gives "/res/".
            text = text.Substring(0, num + 1);
         }
         if(ThemeManager.ISkinProvider != null)
         {
            string processHost = ThemeManager.ISkinProvider.GetProcessHost(text);
            if(!string.IsNullOrEmpty(processHost))
            {
               text = processHost;
            }
         }
         string text2 = JavaScriptResouce.ReadScript(content);
         // Only double-quoted url references are rewritten; single-quoted or unquoted ones are
         // left as they are.
         text2 = text2.Replace("url(\"", "url(\"" + text);
         return new MemoryStream(InternalUtils.DefaultEncoding.GetBytes(text2));
      }
   }
}
