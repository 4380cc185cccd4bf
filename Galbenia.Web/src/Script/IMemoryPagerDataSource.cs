/*
 * Reports whether a pager data source pages in memory.
 */
namespace Galbenia.Web.Script
{
	public interface IMemoryPagerDataSource
	{
		bool GetIsMemoryPager();
	}
}
