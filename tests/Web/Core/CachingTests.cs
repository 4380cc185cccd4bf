/*
 * Checks the cache service inside a fresh site domain built by IsolatedDomain.Run. One case checks
 * a named memory cache: its sliding expiry read from a settings file, factory fill and expiry. The
 * other checks that a cache asked for with a prefix falls back to the in-memory type. Values come
 * back from the domain as strings through Report.
 */
using System;
using System.Threading;
using Galbenia;
using Galbenia.Dependency;
using Galbenia.Web;
using Galbenia.Web.ApplicationConfig;
using Galbenia.Web.Caches;
using Xunit;

namespace Web.Tests.Core
{
    [Collection("Web.Core")]
    public class CachingTests
    {
        /// <summary>
        /// Claims a live Redis connection. It is registered before the cache service is installed
        /// so that the install sees it.
        /// </summary>
        public class ConnectedRedisState : IRedisState
        {
            public bool IsConnection() { return true; }

            public void Restate() { }
        }

        [Fact]
        public void NamedMemoryCacheStoresFillsAndExpires()
        {
            string[] result = IsolatedDomain.Run(null, () =>
            {
                // Settings must be loaded before the cache service is installed so the configured
                // expiry applies.
                GalbeniaConfig.InitConfig();
                IocManager.Instance.InstallGalbeniaCacheService();
                ICache cache = App.GetService<ICacheManager>().GetCache(GalbeniaCacheNames.DbPagerFilterOrSortCache);
                int calls = 0;
                Func<string, object> factory = key => { calls++; return "value of " + key; };
                // The second Get finds the stored value, so calls stays at 1.
                object first = cache.Get("k", factory), second = cache.Get("k", factory);
                // Read before being overwritten; with cache.json it is 30 minutes.
                TimeSpan configured = cache.DefaultSlidingExpireTime;
                cache.DefaultSlidingExpireTime = TimeSpan.FromMilliseconds(300);
                cache.Set("short", "x");
                object before = cache.GetOrDefault("short");
                // A 1000 ms sleep against a 300 ms sliding expiry, so the entry is gone on the
                // next read.
                Thread.Sleep(1000);
                IsolatedDomain.Report(cache.StoreType(), configured.TotalMinutes, first, second, calls, before, cache.GetOrDefault("short") ?? "expired",
                    IocManager.Instance.GetServiceDefault<IMemoryCacheManager>() is MemoryCacheManager);
            }, site => ConfigurationTests.WriteSettings(site, "cache.json", "{\"SysConfig\":{\"CacheOptions\":{\"GalbeniaPagerExpireTime\":30}}}"));
            // Expected order: store type, configured minutes, both fills, factory calls, value
            // before expiry, after expiry, memory manager type check.
            Assert.Equal(new[] { "Memory", "30", "value of k", "value of k", "1", "x", "expired", "True" }, result);
        }

        [Fact]
        public void CacheFallsBackToMemoryWhenRedisHasNoImplementation()
        {
            string[] result = IsolatedDomain.Run(null, () =>
            {
                IocManager.Instance.RegisterIfNot<IRedisState, ConnectedRedisState>();
                IocManager.Instance.InstallGalbeniaCacheService();
                // The second argument is a prefix put in front of the name, giving tenant1.Orders.
                ICache cache = App.GetService<ICacheManager>().GetCache("Orders", "tenant1.");
                IsolatedDomain.Report(cache.GetType().Name, cache.Name);
            });
            Assert.Equal(new[] { "MemoryCache", "tenant1.Orders" }, result);
        }
    }
}
