/*
 * Anchor tag built on HtmlTag: href, target, hint and class are stored as attributes, while the
 * link text is kept apart and written after any child tags, just before the closing tag.
 */
using Galbenia.Web.Utils;

namespace Galbenia.Web.Html
{
   public class A : HtmlTag
   {
      public A(string href, string text, string target, string hint, string cssClass) : this(href, text, target)
      {
         Hint = hint;
         CssClass = cssClass;
      }

      public A(string href, string text, string target) : this(href, text)
      {
         Target = target;
      }

      public A(string href, string text) : this()
      {
         Href = href;
         // Text is stored as given; null or empty href, target, hint or class values are dropped
         // by the attribute indexer and so never written.
         this.text = text;
      }

      public A() : base("a")
      {
      }

      private string text;

      /// <summary>
      /// Children render before the text, so new A("/x", "Go") with an appended Img writes the
      /// image and then "Go" inside the anchor.
      /// </summary>
      public override void DoEndRender(Script.HtmlTextWriter writer)
      {
         RenderChildNodes(writer);
         if (Text != null)
         {
            writer.WriteText(Text);
         }
         writer.WriteEndTag();
      }

      public string Text
      {
         get
         {
            return text;
         }
         set
         {
            text = value;
         }
      }

      public string Href
      {
         get
         {
            return this["href"];
         }
         set
         {
            this["href"] = value;
         }
      }

      public string Target
      {
         get
         {
            return this["target"];
         }
         set
         {
            this["target"] = value;
         }
      }
   }
}
