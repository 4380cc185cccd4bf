/*
 * Hook that expands a column from a ColumnExpandInfo.
 */
namespace Galbenia.Web.Script
{
	public interface IPagerDataColumnExpand
	{
		void ExpandColumn(ColumnExpandInfo info);
	}
}
