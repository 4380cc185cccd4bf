/*
 * Lists four tab positions; Top, at 0, is the default value.
 */
namespace Galbenia.Web.Script {
	public enum TabPosition
	{
		Top,
		Bottom,
		Right,
		Left
	}
}
