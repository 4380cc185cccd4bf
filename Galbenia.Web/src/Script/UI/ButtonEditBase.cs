/*
 * Base for edits with a button: it renders with the classes "ButtonEdit Edit" and sends selectOnly
 * to the client only when it is true.
 */
namespace Galbenia.Web.Script.UI
{
    public class ButtonEditBase : TextEdit
    {
        public bool SelectOnly { get; set; }
        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("selectOnly", SelectOnly, false);
        }

        protected override string GetCssClass()
        {
            return "ButtonEdit Edit";
        }
    }
}
