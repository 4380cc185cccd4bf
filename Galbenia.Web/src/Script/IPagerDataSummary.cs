/*
 * Hook that adds summary items to a summary collection.
 */
namespace Galbenia.Web.Script
{
	public interface IPagerDataSummary
	{
		void AddSummaryItems(SummaryItemCollection items);
	}
}
