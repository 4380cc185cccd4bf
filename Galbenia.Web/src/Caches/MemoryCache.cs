/*
 * Implements a cache store over a named System.Runtime.Caching.MemoryCache instance owned by each
 * object. Reads, removals and counts go straight to that instance, and Clear replaces it with a
 * fresh one. Set turns the optional expiry arguments or the base defaults into one expiration
 * policy. StoreType reports "Memory", which is the value ICacheManagerExtenstions filters on.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Web;
using System.Web.Caching;
using Galbenia.Configuration;
using Galbenia.Logging;

   namespace Galbenia.Web.Caches
    {

	/// <summary>
	/// Memory缓存处理
	/// </summary>
	public class MemoryCache : CacheBase, IMemoryCache
    {

		global::System.Runtime.Caching.MemoryCache memoryCache; 

		/// <summary>
		/// 构造函数
		/// </summary>
		public MemoryCache(string name) : base(name)
        {
            // A null config means the runtime defaults for memory limits;
            // System.Runtime.Caching.MemoryCache rejects an empty name and the reserved name
            // "default".
            memoryCache = new global::System.Runtime.Caching.MemoryCache(this.Name, null);           
        }

		/// <summary>
		/// 构造函数
		/// </summary>
		public MemoryCache(string name, string prefix) : base(name, prefix)
        {
            memoryCache = new global::System.Runtime.Caching.MemoryCache(this.Name, null);
        }

		/// <summary>
		/// 存储类型
		/// </summary>
		public override string StoreType()
        {
            return CacheStoreType.Memory.ToString();
        }

		/// <summary>
		/// 清理缓存
		/// </summary>
		public override void Clear()
        {
            // Disposing and recreating drops all entries at once, and the new instance keeps the
            // same name.
            memoryCache.Dispose();
            memoryCache = new global::System.Runtime.Caching.MemoryCache(this.Name, null);
        }

		/// <summary>
		///释放
		/// </summary>
		public override void Dispose()
        {
            // The inner cache is disposed before the base and cannot be used afterwards.
            memoryCache.Dispose();
            base.Dispose();
        }

		/// <summary>
		/// 包含Key
		/// </summary>
		/// <param name="key">缓存Key</param>
		/// <returns>是否包含</returns>
		public override bool ContainsKey(string key)
        {
            return memoryCache.Contains(key);
        }

		/// <summary>
		/// 返回备用项(如缓存是否存在） 如果存在直接返回缓存  如果检查为FALSE 则返回缓存的值
		/// </summary>
		/// <param name="key">缓存Key</param>
		/// <returns>相应的缓存对象</returns>
		public override object GetOrDefault(string key)
        {
            // Returns null for a missing or expired key.
            return memoryCache.Get(key);
        }

		/// <summary>
		/// 删除指定的缓存Key所对应的缓存项
		/// </summary>
		public override void Remove(string key)
        {
            memoryCache.Remove(key);
        }

		/// <summary>
		/// 插入值到缓存服务器
		/// </summary>
		/// <param name="key">缓存Key</param>
		/// <param name="value">相应对象</param>
		/// <param name="slidingExpireTime">滑动过期时长（如果在过期时间内有操作，则以当前时间点延长过期时间）</param>
		public override void Set(string key, object value, TimeSpan? slidingExpireTime = null, TimeSpan? absoluteExpireTime = null)
        {
            // Null is rejected before the try block, so this exception reaches the caller, while
            // store failures below are only logged.
            if (value == null)
            {
                throw new Exception("Can not insert null values to the cache!");
            }

            try
            {
                // The precedence is the explicit absolute time, then the explicit sliding time,
                // then the default absolute time, then the default sliding time. E.g. sliding 5
                // minutes with absolute 1 hour gives an entry that expires one hour from now,
                // however often it is read.
                if (absoluteExpireTime != null)
                {
                    // The absolute time is counted from the local clock at the moment of the call.
                    memoryCache.Set(key, value, System.DateTimeOffset.Now.Add((TimeSpan)absoluteExpireTime));
                }
                else if (slidingExpireTime != null)
                {
                    CacheItemPolicy policy = new CacheItemPolicy { SlidingExpiration = (TimeSpan)slidingExpireTime };
                    memoryCache.Set(key, value, policy);
                }
                else if (DefaultAbsoluteExpireTime != null)
                {
                    memoryCache.Set(key, value, System.DateTimeOffset.Now.Add((TimeSpan)DefaultAbsoluteExpireTime));
                }
                else
                {
                    // The default sliding time from the base class applies when no other expiry is
                    // given.
                    CacheItemPolicy policy = new CacheItemPolicy { SlidingExpiration = DefaultSlidingExpireTime };
                    memoryCache.Set(key, value, policy);
                }

            }
            catch (Exception ex)
            {
                Galbenia.Logging.Log.Error("MemoryCache.Set缓存Set失败", ex);
            }
            
        }

		/// <summary>
		/// 缓存数量
		/// </summary>
		public override long GetCount()
        {
            // Counts the entries currently held by the inner cache.
            return memoryCache.GetCount();
        }
    }
}
