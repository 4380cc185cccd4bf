/*
 * Exposes a pager data source's query state as an object.
 */
namespace Galbenia.Web.Script
{
	public interface IPagerDataSourceGetQueryState
	{
		object GetQueryState();
	}
}
