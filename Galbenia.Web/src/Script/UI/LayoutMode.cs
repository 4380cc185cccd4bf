/*
 * Lists three layout modes; Normal, at 0, is the default value.
 */
namespace Galbenia.Web.Script.UI
{
	public enum LayoutMode
	{
		Normal,
		Tree,
		TreeOnly
	}
}
