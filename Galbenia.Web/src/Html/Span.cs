/*
 * Span element whose inner text is set by its only constructor.
 */
using Galbenia.Web.Utils;

namespace Galbenia.Web.Html
{
   public class Span : CustomTextTag
   {
      public Span(string text) : base("span")
      {
         this.text = text;
      }
   }
}
