/*
 * Keeps one named cache per key in a dictionary that is static, so every manager instance derived
 * from this base shares it. GetCache builds the key from prefix and name. Only when that key is
 * absent does it gather the matching configurators, ask CreateCacheImplementation for a store and
 * run each configurator's InitAction on it. By default a Redis cache is chosen when an IRedisState
 * reports a connection and IRedisCache resolves, with a memory cache as the fallback. Remove and
 * Dispose take caches out of the shared dictionary and dispose or release them.
 */
using System;
using System.Collections.Concurrent;
using Galbenia.Web.Caches.Configuration;
using Galbenia.Dependency;
using System.Linq;
using System.Collections.Generic;

namespace Galbenia.Web.Caches
{

	/// <summary>
	/// 缓存基类
	/// </summary>
	public abstract class CacheManagerBase : ICacheManager, ISingletonDependency
    {

		/// <summary>
		/// 缓存对象
		/// </summary>
        protected static ConcurrentDictionary<string, ICache> Caches = new ConcurrentDictionary<string, ICache>();

		/// <summary>
		/// IOC
		/// </summary>
		protected readonly IIocManager IocManager;

		/// <summary>
		/// 配置文件
		/// </summary>
		protected readonly ICachingConfiguration Configuration;

		/// <summary>
		/// 缓存构造函数
		/// </summary>
        protected CacheManagerBase(IIocManager iocManager, ICachingConfiguration configuration)
        {
            this.IocManager = iocManager;            
            this.Configuration = configuration;            
        }

		/// <summary>
		/// 释放缓存对象
		/// </summary>
		public void Dispose()
        {
            // Releases every cache through the container and then empties the shared dictionary,
            // so caches created by any manager instance are dropped, not just this one's.
            foreach (var cache in Caches)
            {
                IocManager.Release(cache.Value);
            }

            Caches.Clear();
        }

		/// <summary>
		/// 获取所有的缓存对象
		/// </summary>
        public IReadOnlyList<ICache> GetAllCaches()
        {
            // Copies the values into a new list, giving a snapshot that later adds or removes do
            // not change.
            return Caches.Values.ToList().AsReadOnly();
        }

		/// <summary>
		/// 获取所有的缓存对象Key
		/// </summary>
        public IReadOnlyList<string> GetAllKeys()
        {
            return Caches.Keys.ToList().AsReadOnly();
        }

		/// <summary>
		/// 获取缓存对象
		/// </summary>
		/// <param name="name">缓存对象key</param>
		/// <param name="prefix">前缀</param>
		/// <param name="initConfigurator">初始化配置</param>
        public virtual ICache GetCache(string name, string prefix ="", ICacheConfigurator initConfigurator = null)
        {
            // The key is the trimmed prefix followed by the trimmed name, e.g. prefix "app:" and
            // name "users" give "app:users"; a null prefix counts as empty.
            CacheItemName cacheName = new CacheItemName(prefix, name);
            return Caches.GetOrAdd(cacheName.ToString(), (currValue) =>
            {

                // Configurators with a null CacheName (added through ConfigureAll) apply to every
                // cache; the others apply only when their CacheName equals the built key. The
                // query is lazy and is evaluated again by each later enumeration.
                IEnumerable<ICacheConfigurator> configurators
                = this.Configuration?.Configurators.Where(c => c.CacheName == null || c.CacheName == currValue);

                IList<ICacheConfigurator> inits = new List<ICacheConfigurator>();
                if (initConfigurator != null)
                {
                    inits.Add(initConfigurator);
                }

                // The caller's configurator is appended last, so its InitAction runs after all
                // configured ones.
                if (inits.Count() > 0)
                {
                    configurators = configurators.Concat(inits);
                }

                // ConcurrentDictionary.GetOrAdd may run this factory more than once for one key
                // under concurrent calls, keeping only one of the results.
                ICache cache = CreateCacheImplementation(configurators, cacheName);

                foreach (var configurator in configurators)
                {
                    // Each InitAction runs once on the new cache, in list order; later GetCache
                    // calls for the same key return the stored cache without running them again.
                    configurator.InitAction(cache);
                }

                return cache;
            });
        }

		/// <param name="configurators">缓存器</param>
        protected virtual ICache CreateCacheImplementation(IEnumerable<ICacheConfigurator> configurators, CacheItemName item)
        {
            // Only configurators whose CacheName equals the key decide the store type here;
            // ConfigureAll entries with a null name never match.
            IEnumerable<ICacheConfigurator> configurator
            = configurators?.Where(pre => pre.CacheName == item.ToString());
            if (configurator.Count() > 0)
            {
                // A Redis-typed configurator wins only while Redis is connected, and if the Redis
                // cache cannot be resolved the memory cache is used. When Redis is down, a
                // Memory-typed configurator is checked next, and failing that the default path
                // below also ends in memory.
                if (configurator.Any(pre => pre.CacheName == item.ToString() && pre.CacheStoreType == CacheStoreType.Redis.ToString()) && redisIsConnection())
                {
                    return createRedisCache(item.Name, item.Prefix) ?? createMemoryCache(item.Name, item.Prefix);
                }
                else if (configurator.Any(pre => pre.CacheName == item.ToString() && pre.CacheStoreType == CacheStoreType.Memory.ToString()))
                {
                    return createMemoryCache(item.Name, item.Prefix);
                }
            }

            // Without a deciding configurator, Redis is preferred when connected and memory
            // otherwise, e.g. no IRedisState registered gives a memory cache.
            ICache cache = null;
            if (redisIsConnection())
            {
                cache = createRedisCache(item.Name, item.Prefix);
            }
            return cache ?? createMemoryCache(item.Name, item.Prefix);
        }

		/// <summary>
		/// redis 初始化
		/// </summary>
		protected ICache createRedisCache(string name, string prefix = "")
        {
            // Returns null instead of throwing when Redis is down or IRedisCache is not
            // registered, so callers can fall back with ??.
            if (!redisIsConnection())
            {
                return null;
            }

            if (!IocManager.IsRegistered<IRedisCache>())
            {
                return null;
            }

            // Constructor arguments are passed by anonymous-object property names; the prefix is
            // left out when empty, so the implementation is resolved with only a name.
            if (!string.IsNullOrEmpty(prefix))
            {
                return IocManager.Resolve<IRedisCache>(new { name = name, prefix = prefix });
            }
            else
            {
                return IocManager.Resolve<IRedisCache>(new { name = name });
            }
        }

		/// <summary>
		/// 是否连Redis
		/// </summary>
        protected bool redisIsConnection()
        {
            if (!IocManager.IsRegistered<IRedisState>())
            {
                return false;
            }
            // IRedisState is resolved on every call, and each call asks it for the current
            // connection state.
            return IocManager.Resolve<IRedisState>().IsConnection();
        }

		/// <summary>
		/// 获取内存缓存
		/// </summary>
        protected ICache createMemoryCache(string name, string prefix = "")
        {
            if (!IocManager.IsRegistered<IMemoryCache>())
            {
                // Unlike the Redis path, a missing memory registration throws, since memory is the
                // last fallback.
                throw new NotImplementedException("IMemoryCache 服务未注册");
            }

            if (!string.IsNullOrEmpty(prefix))
            {
                return IocManager.Resolve<IMemoryCache>(new { name = name, prefix = prefix });
            }
            else
            {
                return IocManager.Resolve<IMemoryCache>(new { name = name });
            }
        }

		/// <summary>
		/// 移除
		/// </summary>
        public void Remove(string name)
        {
            ICache value;
            // The name must be the full dictionary key (prefix plus name). The removed cache is
            // disposed directly, not released through the container as Dispose does.
            if (Caches.TryRemove(name, out value))
            {
                value.Dispose();
            }

        }
    }
}
