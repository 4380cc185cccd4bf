/*
 * Runs another script page inside the current one. It builds a child ScriptContext carrying
 * Params, points it at the Url with the ~/ removed, runs the page's controller, and then runs the
 * compiled script into the same writer.
 */
using System;
using System.Web;
using Galbenia.Web.Configuration;
using Galbenia.Web.Script.Internal;

namespace Galbenia.Web.Script.Core
{
	public class RunTag : Tag
  {
	  private string url;
		private object _params;
		private bool visible = true;

    public override void DoTag(HtmlTextWriter writer)
    {
      if (!visible)
        return;

      if (string.IsNullOrEmpty(url))
        throw new MissingAttributeException("Url");

      // Only application-relative URLs are accepted; "~/a/b" becomes "a/b" for PageInfo.Init.
      if (!url.StartsWith("~/"))
        throw new ScriptException("暂时只支持 ~/ 开头的绝对目录");
      
      ScriptContext newContext = new ScriptContext(context);

      newContext.RunParams = _params;

      string cpxUrl = url.Substring(2);
      
      newContext.PageInfo.Init(cpxUrl);
      newContext.InitPageStage(PageStage.RunPagePart);

      HttpResponse response = context.Response;

      // When the controller returns false, the whole response is ended, not just this part.
      if (!ScriptHandler.InvokeController(newContext, response))
        response.End();

      TagScript subscript = (TagScript)ScriptHandler.CompileScript(newContext);

      // The interceptor reparents each tag it handles to this tag's parent before running it, so
      // those tags see the RunTag's parent as their own.
      subscript.Run(newContext, writer, new RunTagInterceptor(this.Parent));
    }

    public bool Visible
    {
      get { return visible; }
      set { visible = value; }
    }

    public string Url
    {
      get { return url; }
      set { url = value; }
    }

    public object Params
    {
      get { return _params; }
      set { _params = value; }
    }

    class RunTagInterceptor : IScriptInterceptor
    {
      private ITag parent;

      public RunTagInterceptor(ITag parent)
      {
        this.parent = parent;
      }

      public void DoTag(HtmlTextWriter writer, ITag tag)
      {
        tag.Parent = parent;
        tag.DoTag(writer);
      }
    }
  }
}
