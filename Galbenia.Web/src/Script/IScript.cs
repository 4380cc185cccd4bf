/*
 * Script contract: Compile returns a script, and Run writes output for a context.
 */
namespace Galbenia.Web.Script
{
	public interface IScript
	{
		IScript Compile();

		void Run(ScriptContext context, HtmlTextWriter writer);
	}
}
