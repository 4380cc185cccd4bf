/*
 * Lists button kinds; None, at 0, is what an unset field holds.
 */
namespace Galbenia.Web.Script.UI
{
	public enum ButtonKind
	{
		None,
		Ok,
		Cancel
	}
}
