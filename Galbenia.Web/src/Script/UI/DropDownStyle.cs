/*
 * Lists five drop-down styles; DropDown, at 0, is the default value.
 */
namespace Galbenia.Web.Script.UI
{
	public enum DropDownStyle
	{
		DropDown,
		DropDownList,
		DropDownEdit,
		DropDownSearch,
		DropDownSearchEdit
	}
}
