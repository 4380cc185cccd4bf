/*
 * Static helpers for the ASP.NET request pipeline. They provide session access that falls back to
 * a shared mock when there is no HttpContext, and a %-escaping scheme with its decoder. They also
 * turn "~/" URLs into virtual-root paths, log application errors and shutdown details, and read
 * the client IP. The rest covers HTTP caching and download headers and a fake HttpContext for unit
 * tests. Most members read HttpContext.Current, so they expect to run inside a request. The
 * exceptions are CurrentSession and IsLocal, which check for null first, and BuildUnitTestSession,
 * which creates the context itself. Several members reach into non-public ASP.NET runtime members
 * through reflection.
 */
using System;
using System.Text.RegularExpressions;
using System.Text;
using System.Web;
using System.Web.Caching;
using System.IO;
using System.Web.SessionState;
using System.Reflection;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Web.Configuration;
using System.Security.Principal;
using System.Security.Cryptography;
using Galbenia.Common;
using Galbenia.Web.Script;
using Galbenia.Logging;

namespace Galbenia.Web.Common
{
    /// <summary>
    /// 网站工具
    /// </summary>
    static public class WebUtils
    {
        #region Session Properties

        /// <summary>
        /// Used only when HttpContext.Current is null; it is shared by every caller for the rest of
        /// the process.
        /// </summary>
        static ISessionGateway mockSession;

        /// <summary>
        /// 当前Session
        /// </summary>
        static public ISessionGateway CurrentSession
        {
            // A real request gets a new SessionGateway wrapper on every read. Without a request,
            // the same mock instance is created once and then returned on every later read.
            get
            {
                if (HttpContext.Current != null)
                {
                    return new SessionGateway(HttpContext.Current.Session);
                }

                if (mockSession == null)
                {
                    mockSession = new MockSessionGateway();
                }
                return mockSession;
            }

            // The setter only replaces the fallback; while a request context exists, the getter
            // ignores this value.
            set
            {
                mockSession = value;
            }
        }

        #endregion

        #region Enhanced Methods

        /// <summary>
        /// 将字符串进行编码，可以在浏览器中显示中文
        /// </summary>
        /// <param name="str">需要编码的字符串</param>
        static public string Escape(string str)
        {
            // Null gives an empty string rather than an exception.
            if (str == null) return string.Empty;

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                int v = (int)c;
                // Letters, digits and "-_/\." stay unchanged. Other ASCII characters become "%XX"
                // through Uri.HexEscape, so a space becomes "%20".
                if (v > 127)
                {
                    // Non-ASCII characters become "%u" plus four-digit uppercase hex.
                    // For example, U+4E2D gives "%u4E2D" and U+00E9 gives "%u00E9".
                    sb.Append("%u").Append(v.ToString("X4")); //转换为Unicode值
                }
                else if (char.IsLetterOrDigit(c) || c == '-' || c == '_' || c == '/' || c == '\\' || c == '.')
                {
                    sb.Append(c);
                }
                else
                {
                    sb.Append(Uri.HexEscape(c));   //使用Uri编码避免特殊的影子符
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// 将编码过的字符串进行反解码
        /// </summary>
        /// <param name="str">需要反编码的字符串</param>
        static public string Unescape(string str)
        {
            // Null gives an empty string, matching Escape.
            if (str == null) return string.Empty;

            StringBuilder sb = new StringBuilder();

            int i = 0, count = str.Length;
            while (i != count)
            {
                // Only three-character "%XX" triplets are decoded, and HexUnescape moves i past
                // all three. Any other character, including a '%' not followed by two hex digits,
                // is copied as it is.
                if (Uri.IsHexEncoding(str, i))
                {
                    sb.Append(Uri.HexUnescape(str, ref i));
                }
                else
                {
                    sb.Append(str[i++]);
                }
            }

            return sb.ToString();
        }

        #endregion

        #region URL Handling

        internal static string ConvertUrl(string url, string rootPath)
        {
            if (url != null)
            {
                url = url.Trim();
                if (url.StartsWith("~/"))
                {
                    // With AppRootPath "/app/" and rootPath null, "~/a/b.aspx" becomes
                    // "/app/a/b.aspx", because concatenating null adds nothing. URLs without "~/"
                    // are returned trimmed but otherwise unchanged.
                    return WebUtils.AppRootPath + rootPath + url.Substring(2);
                }
            }
            return url;
        }

        /// <summary>
        /// 根路径("/")
        /// </summary>
        private const string cRoot = "/";

        /// <summary>
        /// 以“/”结束的虚拟目录
        /// </summary>
        public static string AppRootPath
        {
            get
            {
                string s = HttpRuntime.AppDomainAppVirtualPath;
                // The site root "/" already ends in a slash; any other virtual path such as "/app"
                // gets one added, giving "/app/".
                if (!cRoot.Equals(s))
                {
                    s += "/";
                }
                return s;
            }
        }

        /// <summary>
        /// 将相对路径转换成绝对路径
        /// </summary>
        public static string ConvertUrl(string url)
        {
            return WebUtils.ConvertUrl(url, null);
        }
        #endregion

        #region Logging

        /// <summary>
        /// 记录错误日志。Note, it will add more information about the current request comparing with Galbenia.Logger.Log(...)
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="ex">Exception</param>
        public static void LogError(string message, Exception ex)
        {
            // Reads HttpContext.Current directly, so it needs an active request.
            InternalUtils.LogError(message, ex, HttpContext.Current.Request);
        }

        /// <summary>
        /// 记录Web应用错误日志
        /// </summary>
        public static void LogApplicationError()
        {
            HttpContext curContext = HttpContext.Current;
            if (curContext == null) return;

            Exception ex = curContext.Error;
            // Unwraps the wrapper exception so the log shows the real cause.
            if (ex is HttpUnhandledException && ex.InnerException != null)
                ex = ex.InnerException;

            Exception logEx = ex;
            // A 404 is still logged with its message, but the exception is dropped so no stack
            // trace is written.
            if (ex is HttpException && ((HttpException)ex).GetHttpCode() == 404)
                logEx = null; //不记录堆栈

            Log.Error(curContext.Request.RawUrl + " 出错：" + ex.Message, logEx); //若出现 404 记录"... 出错：The controller for path '/XXX.aspx' was not found or does not implement IController." 
        }

        /// <summary>
        /// 记录Web应用结束信息
        /// </summary>
        public static void LogApplicationEnd()
        {
            Cuid.LogEnd();

            // The runtime instance and its shutdown message and stack are private to HttpRuntime,
            // so they are read by field name through reflection; without an instance nothing more
            // is logged.
            HttpRuntime theRuntime = (HttpRuntime)typeof(HttpRuntime).InvokeMember("_theRuntime", BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.GetField, null, null, null);
            if (theRuntime == null) return;

            string shutDownMessage = (string)theRuntime.GetType().InvokeMember("_shutDownMessage", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField, null, theRuntime, null);
            string shutDownStack = (string)theRuntime.GetType().InvokeMember("_shutDownStack", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField, null, theRuntime, null);

            Log.Info(string.Format("[AE] {0}\r\n{1}", shutDownMessage, shutDownStack));
        }

        #endregion // LogApplicationEnd

        #region Monitor Data Dirs

        /// <summary>
        /// Stop asp.net from monitoring Data directories for changes.
        ///  
        /// https://docs.microsoft.com/en-us/dotnet/framework/configure-apps/file-schema/runtime/httpruntime-element-asp-net-settings-schema
        /// 
        ///   System.Web.HttpRuntime...
        ///   internal static FileChangesMonitor FileChangesMonitor{ get; } // System.Web.FileChangesMonitor:FileChangesMonitor
        ///   FileChangesMonitor.FilesChanged -> sn.OnDirectoryChange -> c:\windows\Microsoft.NET\Framework64\v2.0\Temporary ASP.NET Files\root\b801cebc\d0f69836\App_code.0.cs -> App_code.0.cs count doll
        ///                                   AutoRestartListeners.StartAutoRestartMonitor(bool, MonitorChanges)  System.Web.AutoRestartMonitor{return true}  System.Web.AutoRestartMonitor:onDirectoryChange
        ///   private static void WebDevelopmentHelper.CreateMonitor() -> [Web Site Project] -> HttpApplicationFactory.FileChangesMonitor -> FileChangesMonitor.HaveDirectoryMonitoringSubscribers -> HttpApplicationFactory...
        ///                                                            -> [File System] -> ApplicationManager.DynamicRecompilesEnabled    ApplicationManager.FileChangesMonitor       FileChangesMonitor.HaveDirectoryMonitoringSubscribers             -> AutoRestartMonitor
        ///                                                                                                                               -> MonitorPrebinDirForProductionWebSite   -> FileChangesMonitor.StartMonitoringSubdirectory                  private static void ApplicationManager.MonitorPrebinDirForProductionWebSite() -> WebDevelopmentHelper.MonitorPrebin()
        ///   AutoRestartListeners.StartAutoRestartMonitor(bool, MonitorChanges)  System.Web.AutoRestartMonitor{return true}  System.Web.AutoRestartMonitor:onDirectoryChange
        ///   
        /// System.Web.FileChangesMonitor:_dirMonSubdirs
        ///     System.Web.Util.DirectoryMonitor:StopMonitoring()
        /// </summary>
        public static void StopMonitorDataDirs()
        {
            // Each step of the reflection chain depends on non-public members. A missing member or
            // a null result causes an exception, which the catch below logs instead of passing on.
            try
            {
                // The non-public FileChangesMonitor object holds the subdirectory watcher, whose
                // StopMonitoring method is then called.
                object obj = typeof(HttpRuntime).GetProperty("FileChangesMonitor", BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Public).GetValue(null, null);

                object subDirmonitor = obj.GetType().GetField("_dirMonSubdirs", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.IgnoreCase).GetValue(obj);

                MethodInfo method = subDirmonitor.GetType().GetMethod("StopMonitoring", BindingFlags.Instance | BindingFlags.NonPublic);
                method.Invoke(subDirmonitor, new object[] { });

                Log.Info("[AS] StopMonitorDataDirs 成功");
            }
            catch (Exception ex)
            {
                Log.Error("[AS] StopMonitorDataDirs 失败", ex);
            }
        }
        #endregion // StopMonitorDataDirs

        #region IP Host Address

        /// <summary>
        /// 获取当前的IP地址
        /// </summary>
        public static string GetIP()
        {
            HttpRequest currentRequest = HttpContext.Current.Request;
            // A forwarded header takes priority over the socket address. A value with no '.' is
            // discarded. For a list such as "a, b", spaces and quotes are removed and the last
            // entry is kept, with any ';' stripped.
            string ip = currentRequest.ServerVariables["HTTP_X_FORWARDED_FOR"];
            if (string.IsNullOrEmpty(ip))
                ip = currentRequest.ServerVariables["REMOTE_ADDR"];
            else if (ip.IndexOf(".") == -1)
                ip = "";
            else if (ip.IndexOf(",") != -1)
            {
                ip = ip.Replace(" ", "").Replace("'", "");
                string[] temparyip = ip.Split(",".ToCharArray());
                ip = temparyip[temparyip.Length - 1].Replace(";", "");
            }

            // Falls back to UserHostAddress when neither header gave a value.
            if (string.IsNullOrEmpty(ip))
                ip = currentRequest.UserHostAddress;

            string isIP = @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$";
            if (!string.IsNullOrEmpty(ip) && System.Text.RegularExpressions.Regex.IsMatch(ip, isIP))
                return ip;
            else
                return "127.0.0.1";
        }

        #endregion // IP Host Address

        #region IIS Status

        /// <summary>
        /// Get Whether requesting from local
        /// </summary>
        public static bool IsLocal
        {
            get
            {
                // Outside a request this is false rather than an exception.
                if (HttpContext.Current == null)
                    return false;
                var request = HttpContext.Current.Request;
                // A forwarded header means a proxy made the connection, so the request is not
                // counted as local even when the socket is local.
                return request != null && request.IsLocal &&
                    string.IsNullOrEmpty(request.ServerVariables["HTTP_X_FORWARDED_FOR"]);
            }
        }

        #endregion // IIS Status

        #region HTTP Cache

        /// <summary>
        /// If-Modified-Since
        /// </summary>
        /// <param name="context">HTTP Context</param>
        /// <param name="lastModifiedTime">Local source last modified time</param>
        public static bool IsRequestNotModified(HttpContext context, DateTime lastModifiedTime)
        {
            string modifiedSince = context.Request.Headers["If-Modified-Since"];
            if (modifiedSince != null)
            {
                const char cTimeDelimiter = ';'; // 时间分隔符

                // Anything after a ';' is removed before parsing, so "<date>; length=123" parses
                // just the date.
                int pos = modifiedSince.IndexOf(cTimeDelimiter);
                if (pos > 0)
                    modifiedSince = modifiedSince.Substring(0, pos);

                DateTime dt;
                // A client date at or after the source's last change means the client's copy is
                // current, so the status is set to 304. The caller is expected to skip writing a
                // body when this returns true.
                if (DateTime.TryParse(modifiedSince, out dt) && dt >= lastModifiedTime)
                {
                    context.Response.StatusCode = (int)System.Net.HttpStatusCode.NotModified;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// HTTP Cache
        /// </summary>
        /// <param name="context">HTTP Context</param>
        /// <param name="lastModifiedTime">Local source last modified time</param>
        /// <param name="neverExpires">Whether the response expires after one year</param>
        public static void SetCacheLastModified(HttpContext context, DateTime lastModifiedTime, bool neverExpires)
        {
            // Cache headers are set only for a modification time in the past; a future time leaves
            // the response's cache settings untouched.
            if (lastModifiedTime.ToUniversalTime() < DateTime.UtcNow)
            {
                HttpCachePolicy cp = context.Response.Cache;
                cp.SetCacheability(HttpCacheability.Public);
                cp.SetLastModified(lastModifiedTime);
                if (neverExpires)
                {
                    // Expiry is one year from now. SetValidUntilExpires keeps the cached copy
                    // valid until then even when a client sends cache-invalidating headers.
                    cp.SetExpires(DateTime.Now.AddYears(1));
                    cp.SetValidUntilExpires(true);
                }
            }
        }

        /// <summary>
        /// Response.AddHeader("Content-Disposition", os_url.EncodeAttachmentFileName("Transfer.fildPid.result.xml"));
        /// </summary>
        /// <param name="fileName">上传的文件路径</param>
        public static string EncodeAttachmentFileName(string fileName)
        {
            HttpBrowserCapabilities bc = HttpContext.Current.Request.Browser;
            // IE gets the name URL-encoded as UTF-8, Firefox gets it in quotes, and every other
            // browser gets it unchanged.
            if (bc.Browser == "IE" || bc.Browser == "InternetExplorer")
            {
                fileName = HttpUtility.UrlEncode(fileName, System.Text.Encoding.UTF8);
            }
            else if (bc.Browser == "Firefox")
            {
                fileName = "\"" + fileName + "\"";
            }

            return string.Format("attachment;filename={0}", fileName);
        }

        #endregion // HTTP Cache

        #region Unit Test

        /// <summary>
        /// 重新创建单元测试用的Session环境
        /// </summary>
        /// <param name="sessionData">Session数据</param>
        public static void BuildUnitTestSession(HashObject sessionData)
        {
            HttpContext.Current = new HttpContext(
                new HttpRequest(string.Empty, "http://localhost", string.Empty),
                new HttpResponse(new System.IO.StringWriter()));

            // Attaches an empty in-memory session so Session is not null for code under test; the
            // key loop below then fills it.
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer(
                string.Empty, new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20000, true,
                HttpCookieMode.UseCookies, SessionStateMode.Off, false));

            // With null data the session stays empty but still exists.
            if (sessionData == null)
            {
                return;
            }

            // Each key is copied into the session; a key already present is overwritten by the
            // later value.
            foreach (string key in sessionData.Keys)
            {
                HttpContext.Current.Session[key] = sessionData[key];
            }
        }

        #endregion
    }
}
