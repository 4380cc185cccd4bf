using System;

namespace Galbenia.Web.Caches.Configuration
{
	/// <summary>
	/// CacheStoreType here is a string. Its values are matched as text, not against the
	/// CacheStoreType enum.
	/// </summary>
	public interface ICacheConfigurator
	{
		/// <summary>
		/// Holds the store type as a string.
		/// </summary>
		string CacheStoreType { get; }


		/// <summary>
		/// Cache name. if it's null, then applies to all caches.
		/// Default: null.
		/// </summary>
		string CacheName { get; }

		/// <summary>
		/// Initialize action.
		/// Default: null.
		/// </summary>
		Action<ICache> InitAction { get; }
	}
}
