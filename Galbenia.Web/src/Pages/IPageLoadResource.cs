/*
 * Loads a page resource stream by assembly and page name, and returns its file path through an out
 * parameter.
 */
using System.IO;

namespace Galbenia.Web.Pages
{
	public interface IPageLoadResource
	{
		Stream Load(string assemblyName, string pageName, out string resourceFilePath);
	}
}
