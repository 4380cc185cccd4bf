/*
 * Base for content controls: it reports their script namespace as Sys.Content.Controls and, during
 * script setup, registers the shared content script file on the page after the base setup has run.
 */
namespace Galbenia.Web.Script.Content
{
  public class ContentControlBase : Galbenia.Web.Script.UI.WebControl
  {
    internal const string ContentJs = "js/content.js";

    protected override string GetScriptNamespace()
    {
      return "Sys.Content.Controls";
    }

    protected override void InitScript()
    {
      base.InitScript();
      this.Page.RegisterGalbeniaScriptResourceInclude(ContentJs);
    }
  }
}
