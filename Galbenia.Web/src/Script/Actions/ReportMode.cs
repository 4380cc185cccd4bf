/*
 * Lists report data scopes; Default, at 0, is what an unset field holds.
 */
namespace Galbenia.Web.Script.Actions
{
	public enum ReportMode
	{
		Default,
		CurrentPage,
		FullData
	}
}
