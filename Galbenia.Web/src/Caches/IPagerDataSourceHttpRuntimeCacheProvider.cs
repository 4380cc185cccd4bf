/*
 * Declares a pager data cache provider that also reports, through StoreType, which kind of data
 * store it uses.
 */
using Galbenia.Web.Caches;
using Galbenia.Web.Script;

namespace Galbenia.Web.Controls.Pagers.DataSources
{
    /// <summary>
    /// 存放在HttpRuntime.Cache中的分页数据缓存
    /// </summary>
    public interface IPagerDataSourceHttpRuntimeCacheProvider : IPagerDataSourceCacheProvider
    {
        DataStoreType StoreType();
    }
}
