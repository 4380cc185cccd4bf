/*
 * Internal contract whose DoTag receives a writer and an ITag to handle.
 */
using Galbenia.Web.Script;

namespace Galbenia.Web.Script.Internal
{
	internal interface IScriptInterceptor
	{
		void DoTag(HtmlTextWriter writer, ITag tag);
	}
}
