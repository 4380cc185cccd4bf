/*
 * Renders an exception message as HTML within a script context.
 */
namespace Galbenia.Web.Script
{
	public interface IExceptionFriendly
	{
		string GetHtml(ScriptContext context, string message);
	}
}
