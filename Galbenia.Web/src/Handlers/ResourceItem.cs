/*
 * Holds one resource ready to serve: its content type, the bytes after its type's Process step, an
 * optional gzip copy, and the origin and timestamp used for caching. All work happens in the
 * constructor; afterwards only ResourceProcessor can be changed.
 */
using System.IO;
using System.IO.Compression;
using System.Web;
using Galbenia.Web.Configuration;

namespace Galbenia.Web.Handlers
{
   
   internal class ResourceItem
   {
      private string url;
      private string contentType;
      private MemoryStream content;
      private MemoryStream gzipContent;
      private bool compressionEnabled;
      private bool isInAssembly;
      private System.DateTime lastModifiedTime;

      internal ResourceItem(HttpContext context, string url, ResourceType resourceType, Stream resourceStream, bool isInAssembly, System.DateTime lastModifiedTime)
      {
         this.url = url;
         contentType = resourceType.ContentType;
         // The whole source stream is read into one buffer and disposed here, so callers hand over
         // the stream; the length cast limits a resource to int range.
         int length = (int)resourceStream.Length;
         byte[] buffer = new byte[length];
         using (resourceStream)
         {
            resourceStream.Read(buffer, 0, length);
         }
         content = new MemoryStream(buffer);
         content = resourceType.Process(context, url, content);
         // Script items copy the static processor at build time; ResourceHandler then calls it on
         // each request for this item.
         if (resourceType is JavaScriptResouce)
         {
            ResourceProcessor = JavaScriptResouce.ResourceProcessor;
         }
         // Gzip is prepared only when compression is on in configuration and for the type, and the
         // item came from an assembly, so local debug files are never compressed.
         compressionEnabled = (GalbeniaWebSection.ApplicationSettings.EnableCompression && resourceType.CompressionEnabled && isInAssembly);
         if (compressionEnabled)
         {
            gzipContent = new MemoryStream();
            // leaveOpen is true, so closing the GZipStream flushes the compressed data without
            // closing gzipContent.
            Stream stream = new GZipStream(gzipContent, CompressionMode.Compress, true);
            content.WriteTo(stream);
            stream.Close();
         }
         this.isInAssembly = isInAssembly;
         this.lastModifiedTime = lastModifiedTime;
      }

      public string ContentType
      {
         get
         {
            return contentType;
         }
      }

      internal MemoryStream Content
      {
         get
         {
            return content;
         }
      }

      public bool CompressionEnabled
      {
         get
         {
            return compressionEnabled;
         }
      }

      public MemoryStream GzipContent
      {
         get
         {
            return gzipContent;
         }
      }

      internal bool IsInAssembly
      {
         get
         {
            return isInAssembly;
         }
      }

      internal System.DateTime LastModifiedTime
      {
         get
         {
            return lastModifiedTime;
         }
      }

      public string Url
      {
         get
         {
            return url;
         }
      }
      public IJavaScriptResourceProcessor ResourceProcessor
      {
         get;
         set;
      }

   }
}
