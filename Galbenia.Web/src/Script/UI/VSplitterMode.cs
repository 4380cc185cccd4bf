/*
 * Lists two vertical splitter modes; HideLeft, at 0, is the default.
 */
namespace Galbenia.Web.Script.UI
{
	public enum VSplitterMode
	{
		HideLeft,
		HideRight
	}
}
