/*
 * Exposes the current page index of a pager data source.
 */
namespace Galbenia.Web.Script
{
	public interface IPagerDataSourceGetPageIndex
	{
		int GetPageIndex();
	}
}
