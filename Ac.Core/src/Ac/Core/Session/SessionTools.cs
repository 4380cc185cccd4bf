/*
 * Wraps reads, writes and removals on the current ASP.NET session so that, with no HTTP context or
 * session, such as outside a request, reads return the type's default and the other calls do
 * nothing.
 */
using JSON = System;
using System.Collections.Generic;
using System.Web;
using Galbenia;

namespace Ac.Core.Session
{
    public class SessionTools
    {
        public static T GetValue<T>(string sessionKey)
        {
            if (HttpContext.Current == null || HttpContext.Current.Session == null)
            {
                return default(T);
            }
            else
            {
                // A missing key also returns default(T), so for value types an absent entry reads
                // as 0 or false.
                if (HttpContext.Current.Session[sessionKey] != null)
                {
                    // A plain cast, so the stored object must be a T, or a value type boxed as
                    // exactly T, or it throws.
                    return (T)HttpContext.Current.Session[sessionKey];
                }
                return default(T);
            }
        }

        public static void SetValue(string sessionKey, object value)
        {
            if (HttpContext.Current == null || HttpContext.Current.Session == null)
            {
                return;
            }
            else
            {
                HttpContext.Current.Session[sessionKey] = value;
            }
        }

        /// <summary>
        /// 移除session中指定值
        /// </summary>
        /// <param name="sessionKey">session的key</param>
        public static void Remove(string sessionKey)
        {
            if (HttpContext.Current == null || HttpContext.Current.Session == null)
            {
                return;
            }
            else
            {
                HttpContext.Current.Session.Remove(sessionKey);
            }
        }
    }

}
