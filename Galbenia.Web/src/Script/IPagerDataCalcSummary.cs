/*
 * Hook that calculates pager summary items into the given collection.
 */
namespace Galbenia.Web.Script
{
	public interface IPagerDataCalcSummary
	{
		void CalcSummaryItems(SummaryItemCollection items);
	}
}
