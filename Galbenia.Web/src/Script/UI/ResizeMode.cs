/*
 * Lists resize modes; All, at 0, is the default.
 */
namespace Galbenia.Web.Script.UI
{
	public enum ResizeMode
	{
		All,
		Width,
		Height,
		Auto,
		/// <summary>
		/// Alias of Auto: both equal 3 and compare equal.
		/// </summary>
		None = Auto
	}
}
