/*
 * Lists three month edit kinds; YearMonth, at 0, is the default.
 */
namespace Galbenia.Web.Script.UI
{
	public enum MonthEditKind
	{
		YearMonth,
		Year,
		MonthDay
	}
}
