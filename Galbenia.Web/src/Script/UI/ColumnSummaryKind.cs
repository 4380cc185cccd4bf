/*
 * Lists column summary kinds; None is 0, followed by Sum and SumPage.
 */
namespace Galbenia.Web.Script.UI {
	public enum ColumnSummaryKind
	{
		None,
		Sum,
		SumPage
	}
}
