/*
 * Float placement options; None is zero and so the default.
 */
namespace Galbenia.Web.Script
{
	public enum FloatPosition
	{
		None,
		Left,
		Right
	}
}
