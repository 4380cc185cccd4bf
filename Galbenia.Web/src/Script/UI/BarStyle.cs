/*
 * Lists two bar styles; Normal, at 0, is the default value.
 */
namespace Galbenia.Web.Script.UI
{
	public enum BarStyle
	{
		Normal,
		Glass
	}
}
