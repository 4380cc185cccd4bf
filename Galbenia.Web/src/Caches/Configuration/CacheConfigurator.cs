/*
 * Holds one configuration entry: an optional cache key, an optional store type string and an
 * action run on a cache when it is created.
 */
using System;

   namespace Galbenia.Web.Caches.Configuration
    {

	public class CacheConfigurator : ICacheConfigurator
    {

		/// <summary>
		/// 缓存名称
		/// </summary>
		public string CacheName { get; private set; }

		/// <summary>
		/// Called once with each newly created cache whose key this entry matches.
		/// </summary>
		public Action<ICache> InitAction { get; private set; }

		/// <summary>
		/// 存储类型
		/// </summary>
		public string CacheStoreType { get; private set; } = "";

		/// <summary>
		/// 构造函数
		/// </summary>
		public CacheConfigurator(Action<ICache> initAction)
        {
            // This constructor leaves CacheName null, which makes the entry apply to every cache.
            this.InitAction = initAction;
        }

		/// <summary>
		/// 构造函数
		/// </summary>
		public CacheConfigurator(string cacheName, Action<ICache> initAction)
            : this(new CacheItemName() { Name = cacheName }, "", initAction)
        {
        }

		/// <summary>
		/// 构造函数
		/// </summary>
		public CacheConfigurator(string cacheName, string storeType, Action<ICache> initAction)
            : this(new CacheItemName() { Name = cacheName }, storeType, initAction)
        {
        }

		/// <summary>
		/// 构造函数
		/// </summary>
		public CacheConfigurator(CacheItemName cacheName, string storeType, Action<ICache> initAction)
        {
            // The name is stored as the CacheItemName string, e.g. Prefix "a" and Name " b" give
            // "ab"; the string-name constructors pass a null prefix, so only the trimmed name
            // remains. CacheStoreType is compared to names such as "Redis" or "Memory".
            this.CacheName = cacheName.ToString();
            this.InitAction = initAction;
            this.CacheStoreType = storeType;
        }
    }
}
