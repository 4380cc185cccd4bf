/*
 * Lists six summary kinds, from Sum at 0 through Text at 5.
 */
namespace Galbenia.Web.Script {
	public enum SummaryKind
	{
		Sum,
		Min,
		Max,
		Average,
		Count,
		Text
	}
}
