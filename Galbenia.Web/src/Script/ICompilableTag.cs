/*
 * Marks a script tag that can compile itself through Compile.
 */
namespace Galbenia.Web.Script
{
	public interface ICompilableTag
	{
		void Compile();
	}
}
