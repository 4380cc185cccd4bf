/*
 * Declares how cache init actions are registered and read back: by cache name, optionally paired
 * with a store type, or for all caches at once.
 */
using System;
using System.Collections.Generic;

namespace Galbenia.Web.Caches.Configuration
{
	public interface ICachingConfiguration
	{
		IReadOnlyList<ICacheConfigurator> Configurators { get; }

		void ConfigureAll(Action<ICache> initAction);

		void Configure(string cacheName, Action<ICache> initAction);

		void Configure(string cacheName, string storeType, Action<ICache> initAction);

		void Configure(CacheItemName cacheItemName, string storeType, Action<ICache> initAction);
	}
}
