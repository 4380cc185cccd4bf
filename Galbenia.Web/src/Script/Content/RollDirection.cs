/*
 * Lists four roll directions; Up, at 0, is the default value.
 */
namespace Galbenia.Web.Script.Content
{
	public enum RollDirection
	{
		Up,
		Down,
		Left,
		Right
	}
}
