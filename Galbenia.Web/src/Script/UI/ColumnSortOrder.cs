/*
 * Lists column sort orders; None is 0, so an unset field reads as None.
 */
namespace Galbenia.Web.Script.UI
{
	public enum ColumnSortOrder
	{
		None,
		Ascending,
		Descending
	}
}
