/*
 * Cache manager that creates only in-memory caches. It registers MemoryCache for IMemoryCache if
 * nothing is registered yet, and its factory override ignores configurator store types. GetCache
 * still runs configurator InitActions, and the caches go into the dictionary shared with other
 * managers.
 */
using System.Collections.Concurrent;
using Galbenia.Web.Caches.Configuration;
using Galbenia.Dependency;
using System.Collections.Generic;

namespace Galbenia.Web.Caches
{
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Web;
    using Galbenia.Web.Caches.Configuration;
    using Galbenia.Dependency;

    /// <summary>
    /// Memory缓存
    /// </summary>
    public class MemoryCacheManager : CacheManagerBase, IMemoryCacheManager
    {

		/// <summary>
		/// 构函数
		/// </summary>
		public MemoryCacheManager(IIocManager iocManager, ICachingConfiguration configuration)
            : base(iocManager, configuration)
        {

            // The transient lifestyle gives a new MemoryCache for each resolve, and so one per
            // cache key.
            IocManager.RegisterIfNot<IMemoryCache, MemoryCache>(DependencyLifeStyle.Transient);
        }

		/// <summary>
		/// 创建缓存对象
		/// </summary>
        protected override ICache CreateCacheImplementation(IEnumerable<ICacheConfigurator> configurators, CacheItemName item)
        {
            return this.createMemoryCache(item.Name, item.Prefix);
        }
    }
}
