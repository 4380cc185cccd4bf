/*
 * Holds the shared names of the grid data-source cache and the paging filter/sort cache.
 */
namespace Galbenia.Web.Caches
{
	public static class GalbeniaCacheNames
	{
		public const string GrspxPagerInfoCache = "GrspxPagerInfoCache";//表格数据源存储缓存名称

		public const string DbPagerFilterOrSortCache = "DbPagerFilterOrSortCache";//表格分页筛选排序缓存名称
	}
}
