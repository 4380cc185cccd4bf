/*
 * Base for controls whose only output is Render: it registers no init script and writes nothing
 * before or after the body.
 */
namespace Galbenia.Web.Script.UI
{
    public abstract class LiteralControl : Control
    {
        public override void RegisterInitScript(HtmlTextWriter writer)
        {
        }
        protected override void BeginRender(HtmlTextWriter writer)
        {
        }
        protected override void EndRender(HtmlTextWriter writer)
        {
        }
    }
}
