/*
 * Turns a loaded script resource into the bytes that are served for it. Process first lets an
 * optional shared IJavaScriptResourceProcessor rewrite the script. If the processor returns
 * nothing, the original bytes are copied; they are re-encoded to UTF-8 with a byte order mark
 * unless they already begin with one. Unless the processor clears the flag, a sourceURL line
 * naming the resource and a script-loaded notification line are appended. IsUTF8Stream and
 * ReadScript are also used by the stylesheet type to decode text.
 */
using System.IO;
using System.Text;
using System.Web;

namespace Galbenia.Web.Handlers
{
   
   internal class JavaScriptResouce : ResourceType
   {
      internal const string JavaScriptContentType = "application/x-javascript; charset=utf-8";
      /// <summary>
      /// Appended only while needAppendNotify stays true; the added script calls notifyScriptLoaded
      /// only when a global Sys object is defined in the page.
      /// </summary>
      private static readonly byte[] cAppend = Encoding.UTF8.GetBytes("\r\nif (typeof(Sys) !== 'undefined') Sys.Application.notifyScriptLoaded();");

      public static IJavaScriptResourceProcessor ResourceProcessor
      {
         get;
         set;
      }

      internal JavaScriptResouce(string contentType) : base(contentType)
      {
      }

      /// <summary>
      /// Reads as many bytes as the UTF-8 preamble has (three) and compares them one by one; a
      /// stream shorter than that counts as not UTF-8. Position is reset to 0 before and after, so
      /// callers always read from the start.
      /// </summary>
      internal static bool IsUTF8Stream(Stream stream)
      {
         byte[] preamble = Encoding.UTF8.GetPreamble();
         int length = preamble.Length;
         byte[] start = new byte[length];
         stream.Position = 0L;
         bool isUTF8 = stream.Read(start, 0, length) == length;
         if (isUTF8)
         {
            for (int i = 0; i < length; i++)
            {
               if (start[i] != preamble[i])
               {
                  isUTF8 = false;
                  break;
               }
            }
         }
         stream.Position = 0L;
         return isUTF8;
      }

      internal static string ReadScript(MemoryStream content)
      {
         // Without the UTF-8 byte order mark the bytes are decoded with the system default
         // encoding, not UTF-8.
         Encoding encoding = IsUTF8Stream(content) ? Encoding.UTF8 : Encoding.Default;
         StreamReader streamReader = new StreamReader(content, encoding);
         return streamReader.ReadToEnd();
      }

      /// <summary>
      /// Content that already starts with the UTF-8 mark is copied unchanged; anything else is
      /// decoded with the default encoding and rewritten as UTF-8 with a mark, so the output of
      /// both branches begins with the mark.
      /// </summary>
      private static void WriteContent(MemoryStream content, MemoryStream newContent)
      {
         if (IsUTF8Stream(content))
         {
            content.WriteTo(newContent);
            return;
         }
         StreamReader streamReader = new StreamReader(content, Encoding.Default);
         string script = streamReader.ReadToEnd();
         WriteContent(newContent, script);
      }

      internal static void WriteContent(MemoryStream newContent, string script)
      {
         Encoding utf8 = Encoding.UTF8;
         byte[] bytes = utf8.GetBytes(script);
         byte[] preamble = utf8.GetPreamble();
         newContent.Write(preamble, 0, preamble.Length);
         newContent.Write(bytes, 0, bytes.Length);
      }

      internal override MemoryStream Process(HttpContext context, string url, MemoryStream content)
      {
         content.Position = 0L;
         string sourceUrl = "\r\n//# sourceURL=" + url;
         byte[] bytes = Encoding.UTF8.GetBytes(sourceUrl);
         // The processor may turn off the appended lines through needAppendNotify; an empty result keeps the
         // original content.
         bool needAppendNotify = true;
         // When a processor is set, its out parameter replaces the default true, so the processor
         // alone decides whether the trailing lines are added.
         byte[] modified = null;
         if (ResourceProcessor != null)
         {
            string script = ResourceProcessor.ModifyContent(url, content, out needAppendNotify);
            if (!string.IsNullOrEmpty(script))
            {
               modified = Encoding.UTF8.GetBytes(script);
            }
         }
         // The capacity is an estimate from the original or modified length plus both trailing
         // lines; when the default-encoded source is re-encoded the size can differ, and
         // MemoryStream grows as needed.
         int capacity = (modified == null) ? ((int)content.Length) : modified.Length;
         if (needAppendNotify)
         {
            capacity += bytes.Length + cAppend.Length;
         }
         MemoryStream memoryStream = new MemoryStream(capacity);
         if (modified == null)
         {
            WriteContent(content, memoryStream);
         }
         else
         {
            memoryStream.Write(modified, 0, modified.Length);
         }
         if (needAppendNotify)
         {
            memoryStream.Write(bytes, 0, bytes.Length);
            memoryStream.Write(cAppend, 0, cAppend.Length);
         }
         return memoryStream;
      }
   }
}
