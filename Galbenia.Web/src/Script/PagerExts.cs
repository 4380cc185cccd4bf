/*
 * Stores, reads and removes PagerInfo objects, using a key that
 * GalbeniaConstants.GetPagerInfo_CacheKey builds from a user identifier and a pager id.
 * GalbeniaConstants.PagerStoreSession chooses the store: either the HTTP session itself or a named
 * memory cache that the Cache property resolves on each access. SaveCache writes an entry,
 * GetPagerInfo reads it back with the same key scheme, and RemovePager clears it from the session
 * and, in cache mode, from the cache too.
 */
using System;
using System.Collections.Generic;
using System.Web.SessionState;
using Galbenia.Logging;
using Galbenia.Web.Caches;
using Galbenia.Web.Constants;

namespace Galbenia.Web.Script
{
  internal static class PagerExts
  {
    static PagerExts()
    {

    }

    /// <summary>
    /// The cache is looked up again on every get rather than kept in a field. The non-session path
    /// therefore needs an IMemoryCacheManager to be registered, or this getter throws.
    /// </summary>
    internal static ICache Cache
    {
      get
      {
        var cacheMgr = (ICacheManager)App.GetServiceDefault<IMemoryCacheManager>();
        if (cacheMgr == null)
        {
          throw new NullReferenceException("IMemoryCacheManager未注册实现");
        }
        return cacheMgr.GetCache(nameof(GalbeniaCacheNames.GrspxPagerInfoCache));
      }
    }

    public static void SaveCache(this PagerInfo pagerInfo, HttpSessionState session)
    {
      if (pagerInfo == null)
      {
        throw new InvalidOperationException("PagerInfo不能为空");
      }

      if (session == null)
      {
        throw new InvalidOperationException("执行SaveCache方法时，Session会话已丢失，请重新登录");
      }

      var userIdentifierID = pagerInfo.UserIdentifierID;
      var pagerId = pagerInfo.PagerId;
      // The key takes its user part from the PagerInfo itself rather than from the session.
      var cacheKey = GalbeniaConstants.GetPagerInfo_CacheKey(userIdentifierID, pagerId);

      if (GalbeniaConstants.PagerStoreSession)
      {
        session[cacheKey] = pagerInfo;
      }
      else
      {
        Cache.Set(cacheKey, pagerInfo);
      }
    }

    public static void RemovePager(this HttpSessionState session, string pagerId)
    {
      if (session == null)
      {
        return;
      }

      var pagerKey = GalbeniaConstants.GetPagerInfo_CacheKey(session.SessionID, pagerId);
      // The session entry is removed in both modes. The cache entry is removed only when pagers
      // are stored in the cache.
      session.Remove(pagerKey);
      // Removes the entry from the store SaveCache used.
      if (!GalbeniaConstants.PagerStoreSession)
      {
        Cache.Remove(pagerKey);
      }
    }

    public static void IsNullVerify(this HttpSessionState session)
    {
      if (session == null)
      {
        throw new InvalidOperationException("Session会话已过期，查询PagerInfo时失败！");
      }
    }

    public static PagerInfo GetPagerInfo(this HttpSessionState session, string pagerId, bool isThrow = true)
    {
      // A null session gives an empty user id here. When isThrow is set, IsNullVerify rejects that
      // session before any lookup takes place.
      var userIdentifierID = session == null ? string.Empty : session.SessionID;

      if (isThrow)
      {
        session.IsNullVerify();
      }

      var cacheKey = GalbeniaConstants.GetPagerInfo_CacheKey(userIdentifierID, pagerId);

      PagerInfo pagerInfo = null;
      if (GalbeniaConstants.PagerStoreSession)
      {
        pagerInfo = (PagerInfo)session[cacheKey];
      }
      else
      {
        pagerInfo = Cache.GetOrDefault(cacheKey) as PagerInfo;
      }


      // A missing entry is logged together with its key and thrown only when isThrow is set.
      // Otherwise null is returned to the caller.
      if (pagerInfo == null)
      {
        if (isThrow)
        {
          Log.Info("获取PagerInfo时数据已过期。请刷新该页或重新登录！" + string.Format("key={0}", cacheKey));

          throw new InvalidOperationException("获取PagerInfo时数据已过期。请刷新该页或重新登录！");
        }
      }

      return pagerInfo;
    }
  }
}
