/*
 * Lists three print modes; Local, at 0, is the default value.
 */
namespace Galbenia.Web.Script.Actions
{
	public enum PrintMode
	{
		Local,
		Remote,
		LocalAndCloudStyle
	}
}
