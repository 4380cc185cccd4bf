/*
 * Defines a view that renders its body through a supplied HtmlTextWriter.
 */
using System.Web;

namespace Galbenia.Web.Script.Content
{
	public interface ICustomView
	{
		void RenderBody(HtmlTextWriter writer);
	}
}
