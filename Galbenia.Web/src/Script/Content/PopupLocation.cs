/*
 * Lists eight popup placements; LeftTop, at 0, is the default value.
 */
namespace Galbenia.Web.Script.Content
{
	public enum PopupLocation
	{
		LeftTop,
		RightTop,
		LeftBottom,
		RightBottom,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight
	}
}
