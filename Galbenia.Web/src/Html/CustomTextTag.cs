/*
 * Base for tags with inner text: rendering writes the start tag with attributes, the child tags,
 * the text when it is not null, then the end tag.
 */
using Galbenia.Web.Script;
using Galbenia.Web.Utils;

namespace Galbenia.Web.Html
{
   public class CustomTextTag : HtmlTag
   {
      /// <summary>
      /// Protected so subclass constructors can set the text directly.
      /// </summary>
      protected string text;

      public CustomTextTag(string tagName) : base(tagName)
      {
      }

      public override void DoEndRender(HtmlTextWriter writer)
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
   }
}
