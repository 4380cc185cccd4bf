/*
 * Extends the base manager by calling RegisterIfNot to map IMemoryCache to MemoryCache with a
 * transient lifestyle, after the base constructor has run.
 */
using Galbenia.Dependency;
using Galbenia.Web.Caches.Configuration;

namespace Galbenia.Web.Caches
{
    public class CacheManager : CacheManagerBase
    {
        public CacheManager(IIocManager iocManager, ICachingConfiguration configuration)
          : base(iocManager, configuration)
        {
            IocManager.RegisterIfNot<IMemoryCache, MemoryCache>(DependencyLifeStyle.Transient);
        }
    }
}
