/*
 * Delegate that maps a script path to another path string.
 */
namespace Galbenia.Web.Script
{
	public delegate string ScriptRouter(string scriptPath);
}
