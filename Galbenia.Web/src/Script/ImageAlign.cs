/*
 * Image alignment values; None is zero and so the default.
 */
namespace Galbenia.Web.Script
{
	public enum ImageAlign
	{
		None,
		Left,
		Right,
		Top,
		Middle,
		Bottom,
		AbsMiddle,
		AbsBottom
	}
}
