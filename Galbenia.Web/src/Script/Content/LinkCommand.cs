/*
 * CommandControl adds a Command name to a content tag. LinkCommand renders that as an anchor with
 * a no-op javascript href, its class (default "LinkCommand"), its style and a _command attribute
 * holding the name. The anchor content is an optional icon with a hover hint, then text from
 * GetDataText over Text and DataField, then child tags such as LinkCommandParam inputs. The icon
 * comes from IconSrc converted through the context when set, and otherwise from the web-resource
 * URL for Icon, at 16 by 16 by default.
 */
using System;
using System.Web;
using System.Web.UI;
using Galbenia.Web.Script.UI;
using Galbenia.Web.Metadata.TableInfo;
using Galbenia.Web.Base;
using Galbenia.Data.Common;

namespace Galbenia.Web.Script.Content
{
    public abstract class CommandControl : ContentTag
    {
        private string command;

        public string Command
        {
            get { return command; }
            set { command = value; }
        }
    }

    [ChildType(new Type[] { typeof(LinkCommandParam) }, TypeName = "LinkCommandControl")]
    public class LinkCommand : CommandControl
    {
        private string text;
        private string icon;
        private string iconSrc;
        private string iconHint;
        private int iconWidth = 16;
        private int iconHeight = 16;

        protected override void DoRender(HtmlTextWriter writer)
        {
            writer.WriteBeginA();
            writer.WriteHrefAttribute("javascript:;");
            writer.WriteClassAttribute(string.IsNullOrEmpty(CssClass) ? "LinkCommand" : CssClass);
            writer.WriteStyleAttribute(Style.Value);
            writer.WriteAttribute("_command", Command);
            // The icon is drawn when either Icon or IconSrc is non-empty. IconHint becomes the
            // image's hover text.
            if (!string.IsNullOrEmpty(icon) || !string.IsNullOrEmpty(iconSrc))
            {
                Galbenia.Web.Html.Img img = new Galbenia.Web.Html.Img(string.IsNullOrEmpty(iconSrc) ? this.Page.GetWebResourceUrl(icon) : context.ConvertUrl(iconSrc), iconWidth, iconHeight);
                img.Hint = iconHint;
                img["align"] = "absbottom";
                img.Style = "margin: 1px 3px 1px 1px";
                img.Render(writer);
            }

            // The fixed Text and the bound DataField are both passed to GetDataText to produce the
            // displayed text.
            string data = GetDataText(text, DataField);
            writer.WriteText(data);
            // Child parameter inputs are rendered inside the anchor before it closes.
            InvokeBody(writer);
            writer.WriteEndTag();
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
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

        public string IconHint
        {
            get { return iconHint; }
            set { iconHint = value; }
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
    }
}
