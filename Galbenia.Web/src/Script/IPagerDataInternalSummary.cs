/*
 * Hook that adds internal summary items to a summary collection.
 */
namespace Galbenia.Web.Script
{
	public interface IPagerDataInternalSummary
	{
		void AddSummaryItems(SummaryItemCollection items);
	}
}
