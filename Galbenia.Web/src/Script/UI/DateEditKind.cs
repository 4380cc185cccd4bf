/*
 * Lists two date edit kinds; Normal, at 0, is the default value.
 */
namespace Galbenia.Web.Script.UI
{
	public enum DateEditKind
	{
		Normal,
		Date
	}
}
