using System;
using System.Collections.Generic;

namespace Galbenia.Web.Caches
{
	/// <summary>
	/// Disposing the manager is the caller's job, since the interface extends IDisposable.
	/// </summary>
	public interface ICacheManager : IDisposable
	{
		/// <summary>
		/// Returns a read-only view. Callers cannot add or remove caches through this list.
		/// </summary>
		IReadOnlyList<ICache> GetAllCaches();

		/// <summary>
		/// Gets all key of all caches.
		/// </summary>
		/// <returns>List of key</returns>
		IReadOnlyList<string> GetAllKeys();

		/// <summary>
		/// Gets a cache or creates a new one if it does not exists.
		/// </summary>
		/// <param name="name">Unique cache name</param>
		ICache GetCache(string name, string prefix = "", Configuration.ICacheConfigurator cacheConfigurator = null);

		/// <summary>
		/// Takes the same unique name that GetCache uses.
		/// </summary>
		void Remove(string name);
	}
}
