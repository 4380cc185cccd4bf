/*
 * Rewrites JavaScript resource content from a stream, and processes a url against an HttpContext.
 */
using System.IO;
using System.Web;

namespace Galbenia.Web.Handlers
{
	internal interface IJavaScriptResourceProcessor
	{
		string ModifyContent(string url, MemoryStream content, out bool needAppendNotify);

		void Process(HttpContext context, string url);
	}
}
