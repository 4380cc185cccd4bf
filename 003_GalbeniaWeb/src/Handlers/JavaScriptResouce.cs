using System.IO;
using System.Text;
using System.Web;

namespace Galbenia.Web.Handlers
{
   
   /// <summary>
   /// Script type that re-encodes content as UTF-8 and appends a source URL line and a
   /// script-loaded notice.
   /// </summary>
   internal class JavaScriptResouce : ResourceType
   {
      internal const string JavaScriptContentType = "application/x-javascript; charset=utf-8";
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
      /// True only when the stream starts with the UTF-8 byte order mark; the position is reset to
      /// 0 either way.
      /// </summary>
      internal static bool IsUTF8Stream(Stream stream)
      {
         byte[] preamble = Encoding.UTF8.GetPreamble();
         int num = preamble.Length;
         byte[] array = new byte[num];
         stream.Position = 0L;
         bool flag = stream.Read(array, 0, num) == num;
         if (flag)
         {
            for (int i = 0; i < num; i++)
            {
               if (array[i] != preamble[i])
               {
                  flag = false;
                  break;
               }
            }
         }
         stream.Position = 0L;
         return flag;
      }

      internal static string ReadScript(MemoryStream content)
      {
         // Without a byte order mark the script is decoded with the system default encoding.
         Encoding encoding = IsUTF8Stream(content) ? Encoding.UTF8 : Encoding.Default;
         StreamReader streamReader = new StreamReader(content, encoding);
         return streamReader.ReadToEnd();
      }

      private static void WriteContent(MemoryStream content, MemoryStream newConent)
      {
         if (IsUTF8Stream(content))
         {
            content.WriteTo(newConent);
            return;
         }
         StreamReader streamReader = new StreamReader(content, Encoding.Default);
         string script = streamReader.ReadToEnd();
         WriteContent(newConent, script);
      }

      /// <summary>
      /// Always writes the byte order mark so IsUTF8Stream recognises the result later.
      /// </summary>
      internal static void WriteContent(MemoryStream newConent, string script)
      {
         Encoding uTF = Encoding.UTF8;
         byte[] bytes = uTF.GetBytes(script);
         byte[] preamble = uTF.GetPreamble();
         newConent.Write(preamble, 0, preamble.Length);
         newConent.Write(bytes, 0, bytes.Length);
      }

      internal override MemoryStream Process(HttpContext context, string url, MemoryStream content)
      {
         content.Position = 0L;
         string text = "\r\n//# sourceURL=" + url;
         byte[] bytes = Encoding.UTF8.GetBytes(text);
         // The processor may turn off the appended lines through flag; an empty result keeps the
         // original content.
         bool flag = true;
         byte[] array = null;
         if (ResourceProcessor != null)
         {
            string script = ResourceProcessor.ModifyContent(url, content, out flag);
            if (!string.IsNullOrEmpty(script))
            {
               array = Encoding.UTF8.GetBytes(script);
            }
         }
         // Only the initial capacity; re-encoding non-UTF-8 content may change the real length.
         int num = (array == null) ? ((int)content.Length) : array.Length;
         if (flag)
         {
            num += bytes.Length + cAppend.Length;
         }
         MemoryStream memoryStream = new MemoryStream(num);
         if (array == null)
         {
            WriteContent(content, memoryStream);
         }
         else
         {
            memoryStream.Write(array, 0, array.Length);
         }
         if (flag)
         {
            memoryStream.Write(bytes, 0, bytes.Length);
            memoryStream.Write(cAppend, 0, cAppend.Length);
         }
         return memoryStream;
      }
   }
}
