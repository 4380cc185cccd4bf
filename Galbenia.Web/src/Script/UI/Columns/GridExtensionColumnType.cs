/*
 * Lists five extension column types; Column, at 0, is the default.
 */
namespace Galbenia.Web.Script.UI.Columns
{
	public enum GridExtensionColumnType
	{
		Column,
		TextColumn,
		NumberColumn,
		DateColumn,
		DateTimeColumn
	}
}
