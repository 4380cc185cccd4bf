using System.Text;

namespace Galbenia.Web.Html
{
   /// <summary>
   /// Small helpers for CSS class lists and for showing plain text as HTML.
   /// </summary>
   public static class HtmlUtils
   {
      /// <summary>
      /// Joins two class lists with a space; an empty side gives the other one unchanged.
      /// </summary>
      public static string JoinCssClass(string cssClass1, string cssClass2)
      {
         if (string.IsNullOrEmpty(cssClass1))
         {
            return cssClass2;
         }
         if (string.IsNullOrEmpty(cssClass2))
         {
            return cssClass1;
         }
         return cssClass1 + " " + cssClass2;
      }

      public static string TextToHtml(string text)
      {
         return TextToHtml(text, false);
      }

      /// <summary>
      /// Escapes the markup characters and turns line breaks into &lt;br/&gt;; with keepWhiteSpace,
      /// spaces and tabs become non-breaking spaces so runs of them survive.
      /// </summary>
      public static string TextToHtml(string text, bool keepWhiteSpace)
      {
         if (string.IsNullOrEmpty(text))
         {
            return text;
         }
         StringBuilder sb = new StringBuilder(text.Length + 16);
         for (int i = 0; i < text.Length; i++)
         {
            char c = text[i];
            switch (c)
            {
               case '&': sb.Append("&amp;"); break;
               case '<': sb.Append("&lt;"); break;
               case '>': sb.Append("&gt;"); break;
               case '"': sb.Append("&quot;"); break;
               case '\r':
                  if (i + 1 < text.Length && text[i + 1] == '\n')
                  {
                     i++;
                  }
                  sb.Append("<br/>");
                  break;
               case '\n': sb.Append("<br/>"); break;
               case ' ': sb.Append(keepWhiteSpace ? "&nbsp;" : " "); break;
               case '\t': sb.Append(keepWhiteSpace ? "&nbsp;&nbsp;&nbsp;&nbsp;" : "\t"); break;
               default: sb.Append(c); break;
            }
         }
         return sb.ToString();
      }
   }
}
