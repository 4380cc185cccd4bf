using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Caching;
using Galbenia.Configuration;
using Galbenia.Logging;
using Galbenia.Web.Constants;
using Galbenia.Web.Controls.Pagers.DataSources;

   namespace Galbenia.Web.Caches
    {

	/// <summary>
	///     基于.NET缓存实现
	/// </summary>
	public class HttpCacheDataSourceProvider : IPagerDataSourceHttpRuntimeCacheProvider
    {
		private bool isDebugging;

		/// <summary>
		/// HttpCacheDataSourceProvider
		/// </summary>
		internal HttpCacheDataSourceProvider(bool isDebugging)
        {
            this.isDebugging = isDebugging;
        }

		private void DebugLog(string format, params object[] args)
        {
            if (isDebugging == false)
            {
                return;
            }
            Log.Info(string.Format(format, args));
        }

		/// <summary>
		///     Cache
		/// </summary>
		private Cache runtimeCache => HttpRuntime.Cache;

		/// <summary>
		///     Filter
		/// </summary>
		private string filter = string.Empty;

		/// <summary>
		///     Sort
		/// </summary>
		private string sort = string.Empty;


		/// <summary>
		/// 添加附加键名
		/// </summary>
		protected string appendPrefix(string userIdentifier)
        {
            return GalbeniaConstants.GetPageDataSource_CachePrefix(userIdentifier);
        }

		/// <summary>
		///     返回键名
		/// </summary>
		protected string appendKey(string userIdentifier, string itemID)
        {
            return GalbeniaConstants.GetPageDataSource_CacheKey(userIdentifier, itemID);
        }

		/// <summary>
		///     添加
		/// </summary>
		/// <param name="userIdentifier">用户标识</param>
		/// <param name="itemID">标识</param>
		/// <param name="data">对象</param>
		public void Add(string userIdentifier, string itemID, object data)
        {
            // Sliding expiry in hours, read from SessionCache.Expire and defaulting to 2. Each
            // access extends the entry's life.
            var hour = AppSettings.GetInt("SessionCache.Expire", 2);
            var key = appendKey(userIdentifier, itemID);
            runtimeCache.Insert(key, data, null, Cache.NoAbsoluteExpiration, System.TimeSpan.FromHours(hour));
        }

		/// <summary>
		///     获取
		/// </summary>
		/// <param name="userIdentifier">用户标识</param>
		/// <param name="itemID">标识</param>
		/// <returns>结果</returns>
		public object Get(string userIdentifier, string itemID)
        {
            var context = HttpContext.Current;
            var key = appendKey(userIdentifier, itemID);
            return runtimeCache.Get(key);
        }

		/// <summary>
		///     移除所有当前用户缓存
		/// </summary>
		/// <param name="userIdentifier">用户标识</param>
		public void Clear(string userIdentifier)
        {
            // Every key for this user starts with this prefix. Keys are collected first because
            // removing items while enumerating the runtime cache is avoided.
            var prefix = appendPrefix(userIdentifier);
            IList<string> data = new List<string>();
            var entries = runtimeCache.GetEnumerator();
            while (entries.MoveNext())
            {
                var key = entries.Key.ToString();
                if (key.StartsWith(prefix))
                {
                    data.Add(key);
                }
            }
            foreach (var key in data)
            {
                runtimeCache.Remove(key);
            }
        }

		/// <summary>
		///     清理所有用户缓存
		/// </summary>
		public void ClearAll()
        {
            // Only this provider's keys are removed: they all start with the pager prefix.
            Clear(string.Empty);
        }

		/// <summary>
		///     移除当前用户指定标识缓存
		/// </summary>
		/// <param name="userIdentifier">用户标识</param>
		/// <param name="itemID">标识</param>
		public void Remove(string userIdentifier, string itemID)
        {
            var key = appendKey(userIdentifier, itemID);
            runtimeCache.Remove(key);
        }

		/// <summary>
		///     存储类型
		/// </summary>
		/// <returns>存储类型</returns>
		public DataStoreType StoreType()
        {
            return DataStoreType.Memory;
        }
    }
}
