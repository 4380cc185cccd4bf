/*
 * Adds store-type filtering to any ICacheManager. GetFilterCaches selects caches by the string
 * their StoreType returns, and DisposeStore passes those caches' names back into the manager's
 * Remove.
 */
using System;
using System.Collections.Concurrent;
using Galbenia.Web.Caches.Configuration;
using Galbenia.Dependency;
using System.Linq;
using System.Collections.Generic;

   namespace Galbenia.Web.Caches
    {
	public static class ICacheManagerExtenstions
	{

		/// <summary>
		/// 获取指定存储类型的缓存
		/// </summary>
		/// <param name="cacheStoreType">存储类型，为空返回所有的</param>
		public static IList<ICache> GetFilterCaches(this ICacheManager cacheManger, string cacheStoreType)
        {
            // A null, empty or whitespace type returns every cache, so DisposeStore with a blank
            // type targets all of them.
            if (string.IsNullOrWhiteSpace(cacheStoreType))
            {
                return cacheManger.GetAllCaches().ToList();
            }

            var caches = cacheManger.GetAllCaches().Where(pre => pre.StoreType() == cacheStoreType);
            return caches.ToList();
        }

		/// <summary>
		/// 释放特定缓存
		/// </summary>
		/// <param name="cacheStoreType">存储类型</param>
		public static void DisposeStore(this ICacheManager cacheManger, string cacheStoreType)
        {
            IList<ICache> caches = cacheManger.GetFilterCaches(cacheStoreType);

            // Remove looks up the dictionary key, so a cache is taken out and disposed only when
            // its Name equals that key.
            for (int i = 0; i < caches.Count(); i++)
            {
                cacheManger.Remove(caches[i].Name);
            }

        }
    }
}
