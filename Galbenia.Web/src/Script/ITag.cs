/*
 * Tree-linked script tag: DoTag writes the tag and InvokeBody writes its body.
 */
namespace Galbenia.Web.Script
{
	public interface ITag
	{
		ITag Parent { get; set; }
		ITag Root { get; set; }
		IScript Body { get; set; }
		ScriptContext Context { get; set; }
		void DoTag(HtmlTextWriter writer);
		void InvokeBody(HtmlTextWriter writer);
	}
}
