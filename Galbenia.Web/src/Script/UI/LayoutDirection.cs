/*
 * Lists two layout directions; Horz, at 0, is the default value.
 */
namespace Galbenia.Web.Script.UI
{
	public enum LayoutDirection
	{
		Horz,
		Vert
	}
}
