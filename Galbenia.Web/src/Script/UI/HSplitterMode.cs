/*
 * Lists two horizontal splitter modes; HideDown, at 0, is the default.
 */
namespace Galbenia.Web.Script.UI
{
	public enum HSplitterMode
	{
		HideDown,
		HideUp
	}
}
