/*
 * Gives static access to a per-session item cache. A provider is chosen once in the static
 * constructor: Settings.CacheProvider if one is set, otherwise an HttpCacheDataSourceProvider
 * whose debug flag is on when the "SessionCache.Debug" setting equals "true" in any case.
 * Overloads without a session ID use the current request's session, so they work only inside a
 * request that has a session.
 */
namespace Galbenia.Web.Script
{
    using Galbenia.Configuration;
    using Galbenia.Web.Caches;
    using System;
    using System.Web;
    using System.Web.SessionState;

    public static class SessionCacheManager
    {
        internal const string CacheRemovedPostfix = "_removed";
        internal const string CacheInitializing = "__initializing";

        private static IPagerDataSourceCacheProvider cacheProvider;

        static SessionCacheManager()
        {
            if (Settings.CacheProvider != null)
            {
                cacheProvider = Settings.CacheProvider;
            }
            else
            {
                string debug = AppSettings.GetString("SessionCache.Debug");
                cacheProvider = new HttpCacheDataSourceProvider(debug != null && debug.ToLower() == "true");
            }
        }

        public static void Add(string sessionID, string itemID, object data)
        {
            cacheProvider.Add(sessionID, itemID, data);
        }

        public static object Get(string itemID)
        {
            return Get(SessionID, itemID);
        }

        public static object Get(string sessionID, string itemID)
        {
            return cacheProvider.Get(sessionID, itemID);
        }

        public static void Remove(string itemID)
        {
            Remove(SessionID, itemID);
        }

        public static void Remove(string sessionID, string itemID)
        {
            cacheProvider.Remove(sessionID, itemID);
        }

        public static void Clear()
        {
            Clear(SessionID);
        }

        public static void Clear(string sessionID)
        {
            cacheProvider.Clear(sessionID);
        }

        /// <summary>
        /// The session must not be null, since its SessionID is read directly.
        /// </summary>
        public static void Clear(HttpSessionState session)
        {
            Clear(session.SessionID);
        }

        public static void ClearAll()
        {
            cacheProvider.ClearAll();
        }

        /// <summary>
        /// Throws InvalidOperationException when there is no current HttpContext, for example on a
        /// background thread, or when the context has no session; in those cases the overloads that
        /// take a sessionID must be used.
        /// </summary>
        internal static string SessionID
        {
            get
            {
                HttpContext context = HttpContext.Current;
                if (context == null)
                {
                    throw new InvalidOperationException("HttpContext不存在，多线程中请使用有sessionID参数的接口");
                }

                HttpSessionState session = context.Session;
                if (session == null)
                {
                    throw new InvalidOperationException("HttpContext没有Session");
                }
                return session.SessionID;
            }
        }

        public static IPagerDataSourceCacheProvider CacheProvider
        {
            get
            {
                return cacheProvider;
            }
        }
    }
}
