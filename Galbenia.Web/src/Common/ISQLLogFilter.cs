/*
 * Boolean filter applied to each SQL log item.
 */
namespace Galbenia.Web.Common
{
	public interface ISqlLogFilter
	{
		bool Filter(SqlLogFilterItem item);
	}
}
