/*
 * Reads the X-GalbeniaAjax request header as a comma-separated list and reports whether it marks
 * an asynchronous request.
 */
using System;
using System.Web;

namespace Galbenia.Web.HttpExtensions
{
   public static class HttpRequestExtensions
   {
      /// <summary>
      /// Splits the first X-GalbeniaAjax value on commas; returns null when the header is missing.
      /// </summary>
      public static string[] GetGalbeniaRequestHeaderValues(this HttpRequest request)
      {
         var values = request.Headers.GetValues("X-GalbeniaAjax");
         if (values == null || values.Length == 0)
            return null;
         return values[0].Split(',');
      }

      public static bool GetIsAsyncRequest(this HttpRequest request)
      {
         var headerValues = GetGalbeniaRequestHeaderValues(request);
         if (headerValues == null)
            return false;
         for (int i = 0, max = headerValues.Length; i < max; i++)
         {
            // Each part is trimmed but compared case-sensitively, so "x, Delta=true" matches while
            // "delta=true" does not.
            if (headerValues[i].Trim() == "Delta=true")
               return true;
         }
         return false;
      }
   }
}
