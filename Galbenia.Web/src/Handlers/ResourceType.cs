/*
 * Describes how one file extension is served: its content type, whether gzip and local-file lookup
 * are allowed (both on by default), and a Process hook that subclasses override to rewrite
 * content; Visible is read-only and stays true.
 */
using System.IO;
using System.Web;

namespace Galbenia.Web.Handlers
{
   internal class ResourceType
   {
      internal ResourceType(string contentType)
      {
         this.contentType = contentType;
      }

      internal string ContentType
      {
         get
         {
            return contentType;
         }
      }

      internal bool Visible
      {
         get
         {
            return visible;
         }
      }

      public bool CompressionEnabled
      {
         get
         {
            return compressionEnabled;
         }
         set
         {
            compressionEnabled = value;
         }
      }

      public bool CheckLocalFile
      {
         get
         {
            return checkLocalFile;
         }
         set
         {
            checkLocalFile = value;
         }
      }

      /// <summary>
      /// The default returns the same stream with its bytes unchanged.
      /// </summary>
      internal virtual MemoryStream Process(HttpContext context, string url, MemoryStream content)
      {
         return content;
      }

      private string contentType;
      private bool visible = true;
      private bool compressionEnabled = true;
      private bool checkLocalFile = true;
   }
}
