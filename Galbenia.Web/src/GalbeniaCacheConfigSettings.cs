/*
 * Registers two in-memory caches, DbPagerFilterOrSortCache and GrspxPagerInfoCache, sharing one
 * sliding expiry in minutes read from configuration. Both Configure calls are skipped when no
 * ICachingConfiguration service resolves.
 */
using Galbenia.Dependency;
using Galbenia.Logging;
using Galbenia.Web.ApplicationConfig;
using Galbenia.Web.Caches;
using System;

namespace Galbenia.Web
{
    /// <summary>
    /// 缓存配置
    /// </summary>
    public static class GalbeniaCacheConfigSettings
    {
        /// <summary>
        /// Carpa的Web默认核心配置，缓存存储在内存中，过期时间可通过配置项SysConfig.CacheOptions.GalbeniaPagerExpireTime设置
        /// </summary>
        /// <param name="ioc"></param>
        public static void GalbeniaCacheConfigureImp(this IIocManager ioc)
        {
            // Read once and applied to both caches.
            int expireTime = getExpireTime();
            //Galbenia Default Cache
            ioc.GetServiceDefault<Web.Caches.Configuration.ICachingConfiguration>()?.Configure("DbPagerFilterOrSortCache", CacheStoreType.Memory.ToString(), init =>
            {
                init.DefaultSlidingExpireTime = TimeSpan.FromMinutes(expireTime);
            });

            //for web pager cache
            ioc.GetServiceDefault<Web.Caches.Configuration.ICachingConfiguration>()?.Configure("GrspxPagerInfoCache", CacheStoreType.Memory.ToString(), init =>
            {
                init.DefaultSlidingExpireTime = TimeSpan.FromMinutes(expireTime);
            });
        }

        static int getExpireTime()
        {
            try
            {

                int expireTime = GalbeniaConfig.GetConfig("SysConfig.CacheOptions.GalbeniaPagerExpireTime", 240);
                // Zero or negative values fall back to the 240-minute default, as does a missing
                // setting.
                if (expireTime <= 0)
                {
                    expireTime = 240;
                }
                return expireTime;
            }
            catch (Exception e)
            {
                // A failed config read is logged and the default used, so cache setup does not
                // fail here.
                Log.Error(e);
                return 240;
            }
        }
    }
}
