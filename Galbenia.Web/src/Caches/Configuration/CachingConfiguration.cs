/*
 * Collects configurators in a list. Their order of addition becomes the order in which
 * CacheManagerBase runs their InitActions, and they only affect caches created after they are
 * added.
 */
using System;
using System.Collections.Generic;

   namespace Galbenia.Web.Caches.Configuration
    {

	public class CachingConfiguration : ICachingConfiguration
    {

		public IReadOnlyList<ICacheConfigurator> Configurators
        {
            // The read-only wrapper reflects the live list, so entries added later are visible
            // through an earlier returned view.
            get { return configurators.AsReadOnly(); }
        }

		private readonly List<ICacheConfigurator> configurators;

		/// <summary>
		/// 构造函数
		/// </summary>
		public CachingConfiguration()
        {
            configurators = new List<ICacheConfigurator>();
        }

		/// <summary>
		/// Adds an entry with no cache name, applied to every cache created afterwards.
		/// </summary>
		public void ConfigureAll(Action<ICache> initAction)
        {
            configurators.Add(new CacheConfigurator(initAction));
        }

		public void Configure(string cacheName, Action<ICache> initAction)
        {
            configurators.Add(new CacheConfigurator(cacheName, initAction));
        }

		/// <summary>
		/// The store type must match a CacheStoreType name such as "Redis" or "Memory" for
		/// CacheManagerBase to act on it; any other value leaves the choice to the default path.
		/// </summary>
		public void Configure(string cacheName, string storeType, Action<ICache> initAction)
        {
            configurators.Add(new CacheConfigurator(cacheName, storeType, initAction));
        }

		public void Configure(CacheItemName cacheItemName, string storeType, Action<ICache> initAction)
        {
            configurators.Add(new CacheConfigurator(cacheItemName, storeType, initAction));
        }
    }
}
