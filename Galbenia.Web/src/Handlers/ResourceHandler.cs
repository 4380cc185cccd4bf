/*
 * Serves resources embedded in assemblies, or matching local files while debugging, through an
 * HTTP handler. ProcessRequest takes the resource path from the "r" query value or else the first
 * query value, normalizes "..", and asks the shared ResourceManager for a ResourceItem. Assembly
 * items support not-modified answers and get cache headers, with a non-empty "v" value meaning
 * never expire; local-file items are marked no-store. The body is written gzip-compressed when
 * both the item and the browser allow it. Static helpers resolve local file paths under configured
 * directories, load assembly resource streams and raise 404 exceptions that end the request.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Web;
using Galbenia.Web.Common;
using Galbenia.Web.Configuration;
using Galbenia.Web.Script;
using Galbenia.Web.Utils;

namespace Galbenia.Web.Handlers
{
   public class ResourceHandler : IHttpHandler
   {
      private static readonly ResourceManager resourceManager;

      internal static ResourceManager ResourceManager
      {
         get
         {
            return ResourceHandler.resourceManager;
         }
      }

      /// <summary>
      /// Runs once before the type is first used: creates the single ResourceManager shared by all
      /// requests and calls Platform.Init.
      /// </summary>
      static ResourceHandler()
      {
         ResourceHandler.resourceManager = new ResourceManager();
         Platform.Init();
      }

      /// <summary>
      /// The handler holds no instance fields, so one instance may serve many requests.
      /// </summary>
      bool IHttpHandler.IsReusable
      {
         get
         {
            return true;
         }
      }

      void IHttpHandler.ProcessRequest(HttpContext context)
      {
         HttpRequest request = context.Request;
         string path = request.QueryString["r"];
         // Example: for "?x=Asm/a.js&v=2" there is no "r" key, so the first value "Asm/a.js"
         // becomes the path and the non-empty "v" turns on never-expires caching.
         if (string.IsNullOrEmpty(path) && request.QueryString.Count > 0)
         {
            path = request.QueryString[0];
         }
         if (string.IsNullOrEmpty(path))
         {
            // Throw404 always throws, so an empty path never reaches the processing below.
            Throw404();
         }
         try
         {
            ProcessRequest(context, ConvertPath(path), !string.IsNullOrEmpty(request.QueryString["v"]));
         }
         catch(Exception ex)
         {
            // The error is logged together with the request and rethrown with throw, keeping the
            // 404 or other exception and its stack for the pipeline.
            InternalUtils.LogError("资源请求出错", ex, request);
            throw;
         }
         
      }
      /// <summary>
      /// Paths without ".." pass through unchanged. Otherwise the path is resolved against the
      /// process's current directory, whose prefix (found from the dummy name "1.2") plus one
      /// separator is removed, and backslashes become slashes; with current directory C:\app,
      /// "Asm/x/../a.js" becomes C:\app\Asm\a.js and then "Asm/a.js".
      /// </summary>
      private static string ConvertPath(string path)
      {
         if(!path.Contains(".."))
         {
            return path;
         }
         path = Path.GetFullPath(path);
         string directoryName = Path.GetDirectoryName(Path.GetFullPath("1.2"));
         path = path.Remove(0, directoryName.Length + 1);
         return path.Replace(Path.DirectorySeparatorChar, '/');
      }

      internal static void ProcessRequest(HttpContext context, string path, bool neverExpires)
      {
         HttpResponse response = context.Response;
         response.Clear();
         ResourceItem item = resourceManager.GetItem(context, path);
         bool writeContent = true;
         if (item.IsInAssembly)
         {
            // WebUtils.IsRequestNotModified decides from the item's LastModifiedTime whether the
            // client copy is current; only then is the body skipped, and cache headers are set
            // only when the body is sent.
            writeContent = !WebUtils.IsRequestNotModified(context, item.LastModifiedTime);
            if (writeContent)
            {
               WebUtils.SetCacheLastModified(context, item.LastModifiedTime, neverExpires);
            }
         }
         else
         {
            // Local files are never cached by the client, so edits show on the next request.
            response.Cache.SetNoStore();
         }
         // The item's processor runs on every request, including those answered as not modified.
         if (item.ResourceProcessor != null)
         {
            item.ResourceProcessor.Process(context, path);
         }
         if (writeContent)
         {
            response.ContentType = item.ContentType;
            // With debug scripts off, IE 6 on WinXP or WinNT may also receive gzip; with them on,
            // IE 6 never does.
            bool supportIE6 = !GalbeniaWebSection.ApplicationSettings.EnableDebugJs;
            if (item.CompressionEnabled && IsCompressionEnabled(context, supportIE6))
            {
               response.AddHeader("Content-encoding", "gzip");
               item.GzipContent.WriteTo(response.OutputStream);
               return;
            }
            item.Content.WriteTo(response.OutputStream);
         }
      }

      /// <summary>
      /// Requires gzip in Accept-Encoding; non-IE browsers and IE above 6 qualify, and IE 6
      /// qualifies only when supportIE6 is true and its platform is WinXP or WinNT.
      /// </summary>
      public static bool IsCompressionEnabled(HttpContext context, bool supportIE6)
      {
         HttpRequest request = context.Request;
         HttpBrowserCapabilities browser = request.Browser;
         if (!supportIE6)
         {
            return IsGZipEncodingInAcceptList(request.Headers["Accept-encoding"]) && (!browser.IsBrowser("IE") || browser.MajorVersion > 6);
         }
         return IsGZipEncodingInAcceptList(request.Headers["Accept-encoding"]) && (!browser.IsBrowser("IE") || browser.MajorVersion > 6 || (browser.MajorVersion == 6 && IsSupportedPlatform(browser.Platform)));
      }

      private static bool IsSupportedPlatform(string platform)
      {
         return platform == "WinXP" || platform == "WinNT";
      }
      /// <summary>
      /// Lowercases the header, splits on commas and matches a trimmed token equal to "gzip";
      /// "gzip;q=0" and "x-gzip" do not match, and a null or empty header gives false.
      /// </summary>
      public static bool IsGZipEncodingInAcceptList(string acceptEncodingHeader)
      {
         if(!string.IsNullOrEmpty(acceptEncodingHeader))
         {
            string[] split = acceptEncodingHeader.ToLowerInvariant().Split(new char[] { ',' });
            for(int i = 0; i < split.Length; i++)
            {
               string encoding = split[i];
               if("gzip" == encoding.Trim())
               {
                  return true;
               }
            }
         }
         return false;
      }

      /// <summary>
      /// Maps an assembly name and relative file name to a file under the directory configured for
      /// that assembly in AssemblyResourcePaths. Returns null when no directory is configured, the
      /// file does not exist or the resolved path leaves the directory; relative directories are
      /// taken from the application base directory.
      /// </summary>
      internal static string GetLocalFilePath(string assemblyName, string fullFilename)
      {
         Hashtable assemblyResourcePaths = GalbeniaWebSection.ApplicationSettings.AssemblyResourcePaths;
         if(assemblyResourcePaths != null)
         {
            string localPath = (string)assemblyResourcePaths[assemblyName];
            if(localPath != null)
            {
               if (!Path.IsPathRooted(localPath))
               {
                  localPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, localPath);
               }
               string baseDirectory = Path.GetFullPath(localPath);
               // The trailing separator makes the prefix check below reject sibling folders, so
               // "...\scripts2\a.js" does not pass for base "...\scripts".
               if (!baseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()))
               {
                  baseDirectory += Path.DirectorySeparatorChar;
               }
               fullFilename = fullFilename.Replace('/', Path.DirectorySeparatorChar);
               localPath = Path.Combine(baseDirectory, fullFilename);
               localPath = Path.GetFullPath(localPath);
               // GetFullPath has already resolved any "..", so a name such as "../x.js" resolves
               // outside the base directory, fails this case-insensitive prefix test and yields
               // null.
               if(localPath.StartsWith(baseDirectory, StringComparison.OrdinalIgnoreCase) && File.Exists(localPath))
               {
                  CheckFilenameConsistent(localPath, fullFilename);
                  return localPath;
               }
            }
         }
         return null;
      }

      /// <summary>
      /// The file system may match a differently cased name, so the directory is listed with the
      /// file name as search pattern to recover the stored name and compare it with the requested
      /// one.
      /// </summary>
      private static void CheckFilenameConsistent(string path, string fullFilename)
      {
         string[] files = Directory.GetFiles(Path.GetDirectoryName(path), Path.GetFileName(path));
         // Any result other than exactly one match throws InvalidOperationException.
         if(files.Length != 1)
         {
            throw new InvalidOperationException();
         }
         string actualFilename = files[0];
         // EndsWith compares case-sensitively, so a request for "A.js" against a stored "a.js"
         // fails; the message shows both names with slashes, the actual one cut to the requested
         // length.
         if(!actualFilename.EndsWith(fullFilename))
         {
            actualFilename = actualFilename.Substring(actualFilename.Length - fullFilename.Length);
            throw new ScriptException(string.Format("调用地址中“{0}”应与实际文件名“{1}”保持大小写一致", fullFilename.Replace(Path.DirectorySeparatorChar, '/'), actualFilename.Replace(Path.DirectorySeparatorChar, '/')));
         }
      }


      /// <summary>
      /// The embedded resource key is "assembly/file"; it is also handed back through resourcePath,
      /// and an unknown key ends in a 404 instead of returning null.
      /// </summary>
      internal static Stream LoadResourceStream(Assembly assembly, string assemblyName, string fullFilename, out string resourcePath)
      {
         resourcePath = assemblyName + "/" + fullFilename;
         Stream stream = ResourceUtils.LoadResourceStream(assembly, resourcePath);
         if (stream == null)
         {
            ThrowUnknownResource(resourcePath);
         }
         return stream;
      }
      
      public static void ThrowUnknownResource(string resourceName)
      {
         Throw404("资源“{0}”没找到", new object[]
         {
            resourceName
         });
      }

      /// <summary>
      /// Both overloads throw the 404 exception built for the current context and never return,
      /// which callers rely on to stop after an invalid path.
      /// </summary>
      internal static void Throw404()
      {
         throw ThrowException.CreateHttpContext404(HttpContext.Current, null, null);
      }


      internal static void Throw404(string message, params object[] args)
      {
         throw ThrowException.CreateHttpContext404(HttpContext.Current, string.Format(message, args), null);
      }
     
   }
}
