/*
 * A text toolbar item with a background image and a hover background image. The server writes a
 * div that holds the text, while the images, the text and ShowPage go to the "ToolTextButton"
 * client script. Width and Height live in the item's style, so they reach the page through the
 * style attribute written in EndRender.
 */
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
    /// <summary>
    /// 工具多文本按钮项
    /// </summary>
    public class ToolTextButton : ToolItem
    {
        protected override string GetScriptTypeName()
        {
            return "ToolTextButton";
        }
        public override string GetCssClass()
        {
            return "ToolTextButton";
        }

        private string text;
        /// <summary>
        /// 文本
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        private string bgImage;
        /// <summary>
        /// 背景图片
        /// </summary>
        public string BgImage
        {
            get
            {
                return bgImage;
            }
            set
            {
                bgImage = value;
            }
        }

        private string hoverBgImage;
        /// <summary>
        /// 鼠标滑过时背景图片
        /// </summary>
        public string HoverBgImage
        {
            get
            {
                return hoverBgImage;
            }
            set
            {
                hoverBgImage = value;
            }
        }

        public int Width
        {
            get
            {
                return style.Width;
            }
            set
            {
                style.Width = value;
            }
        }

        public int Height
        {
            get
            {
                return style.Height;
            }
            set
            {
                style.Height = value;
            }
        }

        private string showPage;
        public string ShowPage
        {
            get
            {
                return showPage;
            }
            set
            {
                showPage = value;
            }
        }

        /// <summary>
        /// Adds the text, the page and both images on top of ToolItem's param, menu, click and
        /// shortcut properties.
        /// </summary>
        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("text", text);
            AddScriptProperty("showPage", showPage);
            AddScriptProperty("bgImage", bgImage);
            AddScriptProperty("hoverBgImage", hoverBgImage);
        }

        /// <summary>
        /// Opens the div without calling base.BeginRender; EndRender writes its style attribute and
        /// text and then closes it.
        /// </summary>
        protected override void BeginRender(HtmlTextWriter writer)
        {
            writer.WriteBeginDiv();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            // A null or empty Text throws MissingAttributeException after base.EndRender has run,
            // before any of the div's content is written.
            if (text == null || text.Length == 0)
            {
                throw new MissingAttributeException("Text");
            }
            // The style carries Width, Height and any CssStyle; the background images are not
            // written here and are only sent to script.
            writer.WriteStyleAttribute(style.Value);
            writer.WriteText(text);
            writer.WriteEndTag();
        }
    }
}
