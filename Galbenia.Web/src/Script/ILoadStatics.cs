/*
 * Supplies script and style content as strings.
 */
namespace Galbenia.Web.Script
{
	public interface ILoadStatics
	{
		string GetScripts();
		string GetStyles();
	}
}
