/*
 * Lists scroll bar choices; None, at 0, is what an unset field holds.
 */
namespace Galbenia.Web.Script.Content
{
	public enum ScrollBars
	{
		None,
		Horizontal,
		Vertical,
		Both
	}
}
