using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.SessionState;
using Galbenia.Logging;
using Galbenia.Web.Ajax;
using Galbenia.Web.Common;
using Galbenia.Web.Configuration;
using Galbenia.Web.Exceptions;
using Galbenia.Web.Script;

namespace Galbenia.Web
{
    /// <summary>
    /// Helpers shared by the page, Ajax and resource handlers: error classification and logging, page
    /// parameters, session values, encodings and assembly times.
    /// </summary>
    internal static class InternalUtils
    {
        private static readonly DateTime startTime = TruncateToSeconds(DateTime.Now);
        private static readonly Dictionary<Assembly, DateTime> assemblyTimes = new Dictionary<Assembly, DateTime>();
        private static Encoding defaultEncoding;

        /// <summary>
        /// The encoding named by galbenia.web/pages@defaultEncodingName (utf-8 when unset).
        /// </summary>
        public static Encoding DefaultEncoding
        {
            get
            {
                if (defaultEncoding == null)
                {
                    string name = GalbeniaWebSection.ApplicationSettings.DefaultEncodingName;
                    defaultEncoding = string.IsNullOrEmpty(name) ? Encoding.UTF8 : Encoding.GetEncoding(name);
                }
                return defaultEncoding;
            }
        }

        /// <summary>
        /// Disposes an object once the named method has been called on it, so what it resolved is released.
        /// </summary>
        public static void CheckDispose(object obj, string methodName)
        {
            IDisposable disposable = obj as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
                Log.Debug(obj.GetType().FullName + "." + methodName + " 调用结束，对象已释放");
            }
        }

        /// <summary>
        /// A message exception carries text meant for the user; it is shown as it is and not logged.
        /// </summary>
        public static bool GetIsMessageException(Exception ex)
        {
            return ex is MessageException;
        }

        /// <summary>
        /// Session state written by an older build of the application no longer deserializes or casts
        /// (types of the same name from two assembly versions: "[A]... cannot be cast to [B]...").
        /// </summary>
        public static bool GetIsSessionException(Exception ex)
        {
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                if (e is SerializationException)
                {
                    return true;
                }
                if (e is InvalidCastException && e.Message.Contains("[A]") && e.Message.Contains("[B]"))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool NeedLog(Exception ex)
        {
            return !GetIsMessageException(ex);
        }

        public static void LogError(string title, Exception ex, HttpRequest request)
        {
            LogError(title, ex, request, null);
        }

        public static void LogError(string title, Exception ex, HttpRequest request, HttpSessionState session)
        {
            StringBuilder message = new StringBuilder(title);
            if (request != null)
            {
                message.Append(" ").Append(request.HttpMethod).Append(" ").Append(request.RawUrl);
            }
            if (session != null)
            {
                message.Append(" SessionID=").Append(session.SessionID);
            }
            Log.Error(message.ToString(), ex);
        }

        /// <summary>
        /// The JSON page parameters a client sends as __Params, from the form or the query string.
        /// </summary>
        public static string GetPageParams(HttpRequest request)
        {
            return request.Form["__Params"] ?? request.QueryString["__Params"];
        }

        /// <summary>
        /// Page parameters as JSON, for the request log.
        /// </summary>
        public static string FormatPageParams(IDictionary<string, object> pageParams)
        {
            return pageParams == null ? null : JavaScriptSerializer.SerializeInternal(pageParams);
        }

        /// <summary>
        /// "a=1&amp;b=x%20y": keys and values URL-encoded, null values as empty.
        /// </summary>
        public static string DictionaryToQueryString(IDictionary<string, object> values)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in values)
            {
                if (sb.Length > 0)
                {
                    sb.Append('&');
                }
                sb.Append(HttpUtility.UrlEncode(pair.Key)).Append('=').Append(HttpUtility.UrlEncode(Convert.ToString(pair.Value)));
            }
            return sb.ToString();
        }

        /// <summary>
        /// The session value as text; null without a name, a session or a value.
        /// </summary>
        public static string GetSessionVarStr(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            HttpContext context = HttpContext.Current;
            object value = context == null || context.Session == null ? null : context.Session[name];
            return value == null ? null : value.ToString();
        }

        /// <summary>
        /// A file-name-safe id for a profile key (its MD5 in hex); null for an empty key.
        /// </summary>
        public static string GetProfileId(string profileKey)
        {
            if (string.IsNullOrEmpty(profileKey))
            {
                return null;
            }
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(profileKey));
                return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
            }
        }

        /// <summary>
        /// True once a local request has set ?DebugSql=1 in this session.
        /// </summary>
        public static bool IsDebuggingSql(HttpContext context)
        {
            return context != null && context.Session != null && context.Session[InternalConsts.DebugSqlKey] != null;
        }

        /// <summary>
        /// An icon given as font classes ("iconfont icon-add") rather than an image path.
        /// </summary>
        public static bool IsIconfont(string icon)
        {
            return !string.IsNullOrEmpty(icon) && icon.IndexOfAny(new char[] { '.', '/', '\\' }) < 0;
        }

        /// <summary>
        /// "Ctrl+Shift+A", "Alt+F4", "Del".
        /// </summary>
        public static string ShortcutToString(Shortcut shortcut)
        {
            int value = (int)shortcut;
            StringBuilder sb = new StringBuilder();
            if ((value & 0x20000) != 0) sb.Append("Ctrl+");
            if ((value & 0x10000) != 0) sb.Append("Shift+");
            if ((value & 0x40000) != 0) sb.Append("Alt+");
            int key = value & 0xFFFF;
            switch (key)
            {
                case 8: sb.Append("Bksp"); break;
                case 37: sb.Append("Left"); break;
                case 38: sb.Append("Up"); break;
                case 39: sb.Append("Right"); break;
                case 40: sb.Append("Down"); break;
                case 45: sb.Append("Ins"); break;
                case 46: sb.Append("Del"); break;
                default:
                    if (key >= 112 && key <= 123)
                    {
                        sb.Append("F").Append(key - 111);
                    }
                    else
                    {
                        sb.Append((char)key);
                    }
                    break;
            }
            return sb.ToString();
        }

        /// <summary>
        /// The last write time of the assembly file, to the second (the start time for an assembly
        /// without a file); read once per assembly.
        /// </summary>
        public static DateTime GetAssemblyModifiedTime(Assembly assembly)
        {
            lock (assemblyTimes)
            {
                DateTime time;
                if (!assemblyTimes.TryGetValue(assembly, out time))
                {
                    string location = assembly.IsDynamic ? null : assembly.Location;
                    time = string.IsNullOrEmpty(location) || !File.Exists(location) ? startTime : TruncateToSeconds(File.GetLastWriteTime(location));
                    assemblyTimes[assembly] = time;
                }
                return time;
            }
        }

        /// <summary>
        /// The version tag of resource URLs (v=): seconds since 2000-01-01.
        /// </summary>
        public static int GetVersionTag(DateTime modifiedTime)
        {
            return (int)((modifiedTime - new DateTime(2000, 1, 1)).Ticks / TimeSpan.TicksPerSecond);
        }

        private static DateTime TruncateToSeconds(DateTime time)
        {
            return new DateTime(time.Ticks - time.Ticks % TimeSpan.TicksPerSecond, time.Kind);
        }
    }
}
