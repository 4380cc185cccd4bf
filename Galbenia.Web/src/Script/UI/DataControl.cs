/*
 * Base for controls placed inside a ListView. Each control registers itself with the nearest
 * enclosing ListView when its tag runs. That ListView later gathers their create parameters into
 * its own client script.
 */
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
    /// <summary>
    /// ListView 内的数据控件
    /// </summary>
    public abstract class DataControl : WebControl
    {

        public override void DoTag(HtmlTextWriter writer)
        {
            // Registration happens before base.DoTag, so the control is listed before it renders.
            // A missing ListView ancestor throws here.
            GetParentTag().AddControl(this);
            base.DoTag(writer);

        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Writes only the joined CSS class and an _id attribute holding ClientID; base.Render
            // is not called.
            writer.WriteClassAttribute(Html.HtmlUtils.JoinCssClass(GetCssClass(), CssClass));
            writer.WriteAttribute("_id", ClientID);
        }

        public override void RegisterInitScript(HtmlTextWriter writer)
        {
            // Only InitScript runs here; base.RegisterInitScript is not called.
            InitScript();
        }

        protected ListView GetParentTag()
        {
            var tag = (ListView)FindAncestorWithType(typeof(ListView));
            if (tag == null)
            {
                throw new ScriptTagException("This tag must be enclosed inside a ListView tag");
            }
            return tag;
        }

        protected override void GetOtherParams(IHashObject answer)
        {
            answer["id"] = ClientID;
        }
    }
}
