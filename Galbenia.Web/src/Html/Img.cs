/*
 * Image tag whose width and height are stored as text attributes and set only when positive; it
 * renders as a self-closing element, so appended child tags are not written.
 */
using Galbenia.Web.Script;
using Galbenia.Web.Utils;

namespace Galbenia.Web.Html
{
   public class Img : HtmlTag
   {
      public Img(string src, int width, int height, string hint, string cssClass) : this(src, width, height)
      {
         Hint = hint;
         CssClass = cssClass;
      }

      public Img(string src, int width, int height) : base("img")
      {
         Src = src;
         // A width or height of 0 or less is skipped, so new Img(src, 0, 0) writes neither
         // attribute, and reading Width afterwards throws.
         Width = width;
         Height = height;
      }

      public override void DoEndRender(HtmlTextWriter writer)
      {
         writer.WriteEndInlineTag();
      }

      public string Src
      {
         get
         {
            return this["src"];
         }
         set
         {
            this["src"] = value;
         }
      }

      public int Width
      {
         get
         {
            return GetInt("width");
         }
         set
         {
            if (value > 0)
            {
               SetInt("width", value);
            }
         }
      }

      public int Height
      {
         get
         {
            return GetInt("height");
         }
         set
         {
            if (value > 0)
            {
               SetInt("height", value);
            }
         }
      }
   }
}
