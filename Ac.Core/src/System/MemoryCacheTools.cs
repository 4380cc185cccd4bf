/*
 * Wraps MemoryCache.Default behind static helpers keyed by string. Set adds an item with an
 * absolute expiry but never replaces one already stored under the key. The Get overloads cast the
 * stored object to the requested type, either by key with a fallback value or by the first entry
 * that matches a predicate. Remove and Contains pass straight through to the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;




namespace System
{
    /// <summary>
    /// Memory缓存操作类
    /// 2021/8/28
    /// </summary>
    public static class MemoryCacheTools
    {
        private static readonly MemoryCache cache;
        static MemoryCacheTools()
        {
            // MemoryCache.Default is a single process-wide instance, so keys here share one
            // namespace with any other code that uses the default cache.
            cache = MemoryCache.Default;
        }
        /// <summary>
        /// 根据缓存键删除缓存
        /// </summary>
        /// <param name="key"></param>
        public static void Remove(string key)
        {
            cache.Remove(key);
        }

        /// <summary>
        /// 根据缓存键获取指定类型缓存
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static T Get<T>(string key, T defaultValue)
        {
            if (cache.Contains(key))
            {
                // The stored object is cast directly to T, so a key that holds a different type
                // throws InvalidCastException.
                return (T)cache.Get(key);
            }

            return defaultValue;
        }


        public static void Set(string key, object item, TimeSpan absoluteExpiration)
        {
            // MemoryCache does not accept null values, so a null item is skipped and nothing is
            // stored.
            if (item == null)
            {
                return;
            }
            // AddOrGetExisting keeps an entry already stored under the key, without replacing its
            // value or extending its expiry; to replace it, call Remove first. A TimeSpan of 10
            // minutes makes the new entry expire 10 minutes after this call.
            cache.AddOrGetExisting(key, item, DateTime.Now.Add(absoluteExpiration));
        }
        /// <summary>
        /// 返回满足条件的第一个缓存项的值。
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public static T Get<T>(Func<KeyValuePair<string, object>, bool> predicate)
        {
            // The predicate scans the entries in enumeration order; when none matches, the default
            // pair's null Value is the one that gets cast.
            return (T)cache.FirstOrDefault(predicate).Value;
        }

        /// <summary>
        /// 检查缓存中是否存在请求的键。
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool Contains(string key)
        {
            return cache.Contains(key);
        }

    }
}
