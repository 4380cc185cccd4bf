/*
 * Builds and caches ResourceItem objects for paths of the form "assembly/file.ext". GetItem strips
 * any query and checks a process-wide cache; on a miss DoGetItem splits the path, picks a
 * ResourceType by extension and reads the bytes from a local file (when debugging and the type
 * allows it) or else from the assembly's embedded resource. Only assembly-backed items are cached,
 * so local files are read again on each request. Invalid paths, unknown extensions and missing
 * resources end in 404 exceptions raised through ResourceHandler.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Web;
using Galbenia.Web.Common;
using Galbenia.Web.Configuration;
using Galbenia.Web.Utils;

namespace Galbenia.Web.Handlers
{
   

   internal class ResourceManager
   {
      
      /// <summary>
      /// Filled once in the static constructor; request extensions are lowercased before lookup, so
      /// an extension registered with capitals is never found.
      /// </summary>
      private static readonly ResourceTypeMap resourceTypeMap;
      /// <summary>
      /// Shared by all instances; the synchronized wrapper guards individual reads and writes, and
      /// GetItem also locks it while building an item.
      /// </summary>
      private static readonly Hashtable itemCache = Hashtable.Synchronized(new Hashtable());

      /// <summary>
      /// Optional hook: when set, it supplies the last-modified time for each assembly resource
      /// instead of the assembly's own time.
      /// </summary>
      internal static IResourceModifiedTimeGetter ResourceModifiedTimeGetter
      {
         get;
         set;
      }

      static ResourceManager()
      {
         resourceTypeMap = new ResourceTypeMap();
         resourceTypeMap.Add(".js", new JavaScriptResouce("application/x-javascript; charset=utf-8"));
         // The two false flags turn off gzip and local-file lookup, so images are read from the
         // assembly even while debugging.
         resourceTypeMap.Add(".gif", "image/gif", false, false);
         resourceTypeMap.Add(".jpg", "image/jpeg", false, false);
         resourceTypeMap.Add(".jpeg", "image/jpeg", false, false);
         resourceTypeMap.Add(".png", "image/x-png", false, false);
         // The stylesheet charset is read from configuration once, when this type is first used.
         resourceTypeMap.Add(".css", new StyleSheetResouce(string.Format("text/css; charset={0}", GalbeniaWebSection.ApplicationSettings.DefaultEncodingName)));
         resourceTypeMap.Add(".eot", "application/octet-stream");
         resourceTypeMap.Add(".ttf", "application/octet-stream");
         resourceTypeMap.Add(".svg", "image/svg+xml");
         resourceTypeMap.Add(".woff", "font/x-woff");
         resourceTypeMap.Add(".htm", "text/html");
         resourceTypeMap.Add(".html", "text/html");
         resourceTypeMap.Add(".xml", "text/xml");
         resourceTypeMap.Add(".txt", "text/plain");
         // A single false flag turns off gzip only, for formats that are already compressed or
         // binary.
         resourceTypeMap.Add(".zip", "application/x-zip-compressed", false);
         resourceTypeMap.Add(".gz", "application/x-gzip", false);
         resourceTypeMap.Add(".pdf", "application/pdf");
         resourceTypeMap.Add(".xls", "application/x-msexcel");
         resourceTypeMap.Add(".swf", "application/x-shockwave-flash", false);
         resourceTypeMap.Add(".mp3", "audio/mpeg", false);
         resourceTypeMap.Add(".mid", "audio/mid");
      }

      /// <summary>
      /// Adds a plain type with the default flags (gzip and local lookup on); Hashtable.Add throws
      /// ArgumentException if the extension is already registered.
      /// </summary>
      internal static void RegisterResourceType(string extension, string contentType)
      {
         if (string.IsNullOrEmpty(extension))
         {
            throw new ArgumentNullException("extension");
         }
         if (string.IsNullOrEmpty(contentType))
         {
            throw new ArgumentNullException("contentType");
         }
         resourceTypeMap.Add(extension, contentType);
      }

      internal ResourceItem GetItem(HttpContext context, string path)
      {
         // Double-checked lookup: a cache miss takes the lock and checks again so only one thread
         // builds the item.
         // A query string after the file name is cut off, so "a.js?v=1.2" is found and cached as
         // "a.js".
         int queryIndex = path.IndexOf('?');
         string cacheKey = queryIndex >= 0 ? path.Substring(0, queryIndex) : path;
         ResourceItem resourceItem = (ResourceItem)itemCache[cacheKey];
         if (resourceItem == null)
         {
            lock (itemCache)
            {
               resourceItem = (ResourceItem)itemCache[cacheKey];
               if (resourceItem == null)
               {
                  resourceItem = DoGetItem(context, cacheKey);
                  // A local-file item is returned but not stored, so the next request reads the
                  // file again.
                  if (resourceItem.IsInAssembly)
                  {
                     itemCache[cacheKey] = resourceItem;
                  }
               }
            }
         }
         return resourceItem;
      }

      /// <summary>
      /// Splits at the first slash: "Asm/css/a.css" gives assembly "Asm" and file "css/a.css". A
      /// path with no slash, a leading slash or nothing after the slash throws a 404.
      /// </summary>
      internal static void ParseUrl(string path, out string assemblyName, out string fullFilename)
      {
         if (string.IsNullOrEmpty(path))
         {
            ResourceHandler.Throw404();
         }
         int slashIndex = path.IndexOf('/');
         if (slashIndex <= 0)
         {
            ResourceHandler.Throw404("“{0}”没有指定程序集", new object[]
            {
               path
            });
         }
         assemblyName = path.Substring(0, slashIndex);
         fullFilename = path.Substring(slashIndex + 1);
         if (string.IsNullOrEmpty(fullFilename))
         {
            ResourceHandler.Throw404("“{0}”没有指定文件", new object[]
            {
               path
            });
         }
      }

      private ResourceItem DoGetItem(HttpContext context, string path)
      {
         string assemblyName;
         string fullFilename;
         ParseUrl(path, out assemblyName, out fullFilename);
         int slashIndex = fullFilename.LastIndexOf('/');
         // Only the extension is taken from fileName. With no slash or a leading one the text
         // after it is used, a trailing slash leaves "" and so a 404, and any other slash keeps
         // the whole string, e.g. "css/a.css", whose extension is still ".css".
         string fileName = (slashIndex <= 0 || slashIndex == fullFilename.Length - 1) ? fullFilename.Substring(slashIndex + 1) : fullFilename;
         string extension = Path.GetExtension(fileName);
         if (string.IsNullOrEmpty(extension))
         {
             ResourceHandler.Throw404("“{0}”没有指定扩展名", new object[]
            {
               fileName
            });
         }
         // Lowercased with the current culture so "A.JS" finds the ".js" entry.
         extension = extension.ToLower();
         ResourceType resourceType = resourceTypeMap.GetResourceType(extension);
         if (resourceType == null)
         {
            ResourceHandler.Throw404("不支持扩展名“{0}”", new object[]
            {
               extension
            });
         }
         Stream stream = null;
         bool isInAssembly = true;
         DateTime lastModifiedTime = DateTime.Now;
         // Local files are tried only when debugging is enabled for the application and the type
         // allows it; if none is found the assembly is used.
         if (context.IsDebuggingEnabled && resourceType.CheckLocalFile)
         {
            string localFilePath = ResourceHandler.GetLocalFilePath(assemblyName, fullFilename);
            if (localFilePath != null)
            {
               // The FileStream is handed to ResourceItem, whose constructor reads and disposes
               // it.
               stream = new FileStream(localFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
               isInAssembly = false;
            }
         }
         if (isInAssembly)
         {
            Assembly assembly = ResourceUtils.GetAssembly(assemblyName);
            // For local files lastModifiedTime stays DateTime.Now; ResourceHandler uses the time
            // only for assembly items.
            lastModifiedTime = ((ResourceModifiedTimeGetter == null) ? InternalUtils.GetAssemblyModifiedTime(assembly) : ResourceModifiedTimeGetter.GetResourceModifiedTime(assemblyName, fullFilename));
            string resourcePath;
            stream = ResourceHandler.LoadResourceStream(assembly, assemblyName, fullFilename, out resourcePath);
         }
         // The url is rebuilt without any query and passed on, e.g. into the sourceURL line of
         // scripts.
         string url = assemblyName + "/" + fullFilename;
         return new ResourceItem(context, url, resourceType, stream, isInAssembly, lastModifiedTime);
      }
      
   }
}
