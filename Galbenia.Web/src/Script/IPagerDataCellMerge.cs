/*
 * Hook that adds cell merge items for a pager grid.
 */
namespace Galbenia.Web.Script
{
	public interface IPagerDataCellMerge
	{
		void AddCellMergeItems(CellMergeItemCollection items);
	}
}
