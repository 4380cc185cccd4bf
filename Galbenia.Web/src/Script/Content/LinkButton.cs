/*
 * A client-scripted link button. It renders an anchor with a no-op javascript href, an optional
 * icon, its text and then any child tags, such as DataHidden inputs. The click handler, hint menu
 * name and icon are registered with its client script under the LinkButton type name. The icon
 * comes from IconSrc converted through the context when that is set, and otherwise from the
 * web-resource URL for Icon, sized IconWidth by IconHeight, 16 by 16 by default.
 */
using System;
using System.Web;
using System.Web.UI;
using Galbenia.Web.Script.UI;
using Galbenia.Web.Html;

namespace Galbenia.Web.Script.Content
{
    [ChildType(new Type[] { typeof(DataHidden) }, TypeName = "LinkButtonControl")]
    public class LinkButton : ContentControl
    {
        private string text = null;
        private string onClick = null;
        private string iconSrc = null;
        private string icon = null;
        private int iconWidth = 16;
        private int iconHeight = 16;
        private string hintMenu = null;

        protected override string GetScriptTypeName()
        {
            return "LinkButton";
        }

        protected override void InitScript()
        {
            base.InitScript();

            AddScriptEvent("click", onClick);
            AddScriptProperty("hintMenu", hintMenu);
            AddScriptProperty("icon", icon);
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            // The anchor and its class are opened here, and the rest of the anchor is written in
            // EndRender after base.EndRender.
            writer.WriteBeginA();
            writer.WriteClassAttribute(CssClass);
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);

            // The href does nothing on its own, so clicking has no effect unless the registered
            // click handler acts.
            writer.WriteHrefAttribute("javascript:;");
            // An icon is drawn if either Icon or IconSrc is set. IconSrc takes precedence.
            if (!string.IsNullOrEmpty(icon) || !string.IsNullOrEmpty(iconSrc))
            {
                Galbenia.Web.Html.Img img = new Galbenia.Web.Html.Img(string.IsNullOrEmpty(iconSrc) ? this.Page.GetWebResourceUrl(icon) : context.ConvertUrl(iconSrc), iconWidth, iconHeight);
                img["align"] = "absbottom";
                img.Style = "margin: 1px 3px 1px 1px";
                img.Render(writer);
            }

            writer.WriteText(Text);
 
			
            // Child tags render inside the anchor, after the text and before the closing tag.
            InvokeBody(writer);

            writer.WriteEndTag();
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public string OnClick
        {
            get { return onClick; }
            set { onClick = value; }
        }

        public string Icon
        {
            get { return icon; }
            set { icon = value; }
        }

        public string IconSrc
        {
            get { return iconSrc; }
            set { iconSrc = value; }
        }

        public int IconWidth
        {
            get { return iconWidth; }
            set { iconWidth = value; }
        }

        public int IconHeight
        {
            get { return iconHeight; }
            set { iconHeight = value; }
        }

        public string HintMenu
        {
            get { return hintMenu; }
            set { hintMenu = value; }
        }
    }
}
