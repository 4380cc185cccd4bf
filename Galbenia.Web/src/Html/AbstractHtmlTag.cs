using System.Text;
using Galbenia.Web.Script;

namespace Galbenia.Web.Html
{
   /// <summary>
   /// Root of the DOM helper tags: a tag renders itself into a writer, or into a string.
   /// </summary>
   public abstract class AbstractHtmlTag
   {
      public abstract void Render(HtmlTextWriter writer);

      /// <summary>
      /// Renders into a fresh buffer without indenting and returns the markup.
      /// </summary>
      public string Render()
      {
         StringBuilder buffer = new StringBuilder();
         Render(new HtmlTextWriter(buffer, false));
         return buffer.ToString();
      }
   }
}
