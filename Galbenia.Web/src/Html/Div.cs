/*
 * Div element; the second constructor also sets its inner text.
 */
using Galbenia.Web.Utils;

namespace Galbenia.Web.Html
{
   public class Div : CustomTextTag
   {
      public Div() : base("div")
      {
      }

      public Div(string text) : this()
      {
         this.text = text;
      }
   }
}
