/*
 * Lists pager positions; None, at 0, is what an unset field holds.
 */
namespace Galbenia.Web.Script.UI
{
	public enum PagerPosition
	{
		None,
		Bottom,
		Top,
		TopAndBottom,
		LeftAndRight
	}
}
