/*
 * Defines the clickable button controls that render as HTML tags and publish their settings to a
 * client-side script object. Button extends CustomButton with text, icons, flat style, cancel
 * flag, shortcut and popup menu, and splits rendering into a hook that opens the tag
 * (WriteHtmlTag) and a hook that writes the content and closes it (RenderText), which subclasses
 * override as a pair. The small subclasses only preset properties or change the CSS class and
 * script type name. ImageButton renders an image input instead. OkCancelButton composes an OK and
 * a Cancel button inside a horizontal panel.
 */
using System;
using System.Web.UI;
using Galbenia.Language;
using Galbenia.Web.Script.Actions;

namespace Galbenia.Web.Script.UI
{
    /// <summary>
    /// 缺省的布局宽度（即非浮动左右对齐），Button是紧凑对齐，即Button的实际宽度等于文本宽度不同时
    /// 同时Button的前后边缘距离其它控件只有2px，且默认时，以自然顺序布局。
    /// </summary>
    [ChildType(typeof(Report), TypeName = "Action")]
    public class Button : CustomButton
    {
        public Button()
        {
            this.TabIndex = 0;
        }

        private const string cButton = "Button";

        /// <summary>
        /// Protected so subclasses can read the raw, unlocalized text directly;
        /// MultiFileUpload.RenderText does this.
        /// </summary>
        protected string text;

        private string iconSrc;

        private string icon;

        private string hoverIcon;

        private bool flat;

        private bool cancel;

        private string popupMenu;

        private Shortcut shortcut;

        private string rightIcon;

        private string onRightIconClick;

        private bool rightIconVisible = true;

        public bool RightIconVisible
        {
            get { return rightIconVisible; }
            set { rightIconVisible = value; }
        }

        public string PopupMenu
        {
            get { return popupMenu; }
            set { popupMenu = value; }
        }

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
        public string IconSrc
        {
            get
            {
                return iconSrc;
            }
            set
            {
                iconSrc = value;
            }
        }
        public string Icon
        {
            get
            {
                return icon;
            }
            set
            {
                icon = value;
            }
        }
        public string RightIcon
        {
            get { return rightIcon; }
            set { rightIcon = value; }
        }

        public string OnRightIconClick
        {
            get { return onRightIconClick;}
            set { onRightIconClick = value; }
        }

        public string HoverIcon
        {
            get
            {
                return hoverIcon;
            }
            set
            {
                hoverIcon = value;
            }
        }
        public bool Flat
        {
            get
            {
                return flat;
            }
            set
            {
                flat = value;
            }
        }
        public bool Cancel
        {
            get
            {
                return cancel;
            }
            set
            {
                cancel = value;
            }
        }
        public Shortcut Shortcut
        {
            get
            {
                return shortcut;
            }
            set
            {
                shortcut = value;
            }
        }

        /// <summary>
        /// Flat adds the SpeedButton class, for example "Button dselect" becomes "Button dselect
        /// SpeedButton"; subclasses such as BadgeButton replace the whole string.
        /// </summary>
        protected override string GetCssClass()
        {
            if (!flat)
                return cButton + " dselect";
            else
                return cButton + " dselect SpeedButton";
        }

        protected override string GetScriptTypeName()
        {
            return cButton;
        }

        /// <summary>
        /// Runs after CustomButton.InitScript has published the kind, web method and mouse events;
        /// rightIconVisible goes out with true as its third argument, which is also the value its
        /// field starts with.
        /// </summary>
        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("popupMenu", popupMenu, "");
            AddScriptProperty("flat", flat, false);
            AddScriptProperty("cancel", cancel, false);
            AddScriptProperty("shortcut", shortcut, Shortcut.None);
            AddScriptProperty("icon", icon, "");
            AddScriptProperty("rightIcon", rightIcon, "");
            AddScriptProperty("hoverIcon", hoverIcon, "");
            AddScriptProperty("rightIconVisible", RightIconVisible, true);
            AddScriptEvent("rightIconClick", onRightIconClick);
        }

        /// <summary>
        /// Leaves the tag opened by WriteHtmlTag unclosed; EndRender closes it through RenderText,
        /// so an override of one hook must keep the open and close tags balanced with the other.
        /// </summary>
        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            WriteHtmlTag(writer);
        }

        /// <summary>
        /// Overridable so a subclass can emit a different element; MultiFileUpload opens a div here
        /// and closes it at the end of its own RenderText.
        /// </summary>
        protected virtual void WriteHtmlTag(HtmlTextWriter writer)
        {
            writer.WriteBeginButton();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            RenderText(writer);           
        }

        /// <summary>
        /// With a LangID the text is looked up through AppLanguage.GetText, otherwise it is written
        /// as is; the trailing WriteEndTag closes the element that WriteHtmlTag opened.
        /// </summary>
        protected virtual void RenderText(HtmlTextWriter writer)
        {
            var qText = string.IsNullOrEmpty(LangID) ? text : AppLanguage.GetText(LangID, text);
            writer.WriteText(qText, AccessKey);
            writer.WriteEndTag();
        }
    }

    /// <summary>
    /// Uses a fixed "Button BadgeButton" class, so the Flat setting does not change its CSS, and
    /// adds badge-specific script properties on top of those Button publishes.
    /// </summary>
    public class BadgeButton : Button
    {
        protected override string GetCssClass()
        {
            return "Button BadgeButton";
        }

        protected override string GetScriptTypeName()
        {
            return "BadgeButton";
        }

        protected override void InitScript()
        {
            base.InitScript();
            // The 99 passed with max is the same value the _max field starts with; value is
            // published with no third argument.
            AddScriptProperty("max", _max, 99);
            AddScriptProperty("value", _value);
            AddScriptProperty("isDot", _isDot, false);
        }

        private string _value;
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        private int _max = 99;
        public int Max
        {
            get { return _max; }
            set { _max = value; }
        }

        bool _isDot;

        public bool IsDot
        {
            get { return _isDot; }
            set { _isDot = value; }
        }
    }

    [ChildType(TypeName = "Action")]
    public class SpeedButton : Button
    {
        /// <summary>
        /// Differs from Button only in starting with Flat set, which gives it the SpeedButton CSS
        /// class.
        /// </summary>
        public SpeedButton()
        {
            this.Flat = true;
        }
    }

    /// <summary>
    /// 预定义的Ok按扭，Id = btnOk，ButtonKind = Ok ， Text = "确定"
    /// </summary>
    public class OkButton : Button
    {
        /// <summary>
        /// Presets the ID, kind and text; the text comes from Settings at construction time, so a
        /// later change to Settings does not reach buttons that already exist.
        /// </summary>
        public OkButton()
        {
            ID = "btnOk";
            ButtonKind = ButtonKind.Ok;
            Text = Settings.OkButtonText;
        }
    }

    /// <summary>
    /// 预定义的取消按扭，Id = btnCancel，ButtonKind = Cancel ， Text = "取消"
    /// </summary>
    public class CancelButton : Button
    {
        /// <summary>
        /// Also sets Cancel, which InitScript then publishes as cancel = true.
        /// </summary>
        public CancelButton()
        {
            ID = "btnCancel";
            ButtonKind = ButtonKind.Cancel;
            Text = Settings.CancelButtonText;
            Cancel = true;
        }
    }

    public class CloseButton : Button
    {
        public CloseButton()
        {
            // Has the same kind and Cancel flag as CancelButton and differs only in its ID and in
            // taking its text from Settings.CloseButtonText.
            ID = "btnClose";
            ButtonKind = ButtonKind.Cancel;
            Text = Settings.CloseButtonText;
            Cancel = true;
        }
    }

    /// <summary>
    /// 打印按扭
    /// </summary>
    [ChildType(typeof(Report), TypeName = "Action")]
    public class PrintButton : Button
    {
        /// <summary>
        /// Changes only the client script type; CSS, HTML and script properties come from Button.
        /// </summary>
        protected override string GetScriptTypeName()
        {
            return "PrintButton";
        }
    }

    /// <summary>
    /// Renders an input of type image rather than a button element, taking the picture from
    /// ImageSrc (a URL passed through context.ConvertUrl) or Image (a web resource name resolved
    /// through the page).
    /// </summary>
    public class ImageButton : CustomButton
    {
        private const string cImageButton = "ImageButton";
        private string imageSrc;
        private string image;
        private string hoverImage;

        protected override string GetCssClass()
        {
            return cImageButton;
        }

        protected override string GetScriptTypeName()
        {
            return  cImageButton;
        }
        /// <summary>
        /// The input is already opened when the missing-image check throws, so a
        /// MissingAttributeException here leaves the written output incomplete. ImageSrc wins over
        /// Image when both are set.
        /// </summary>
        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginInput();
            writer.WriteTypeAttribute("image");
            if (String.IsNullOrEmpty(this.image) && String.IsNullOrEmpty(this.imageSrc))
            {
                throw new MissingAttributeException("Image");
            }
            writer.WriteSrcAttribute(!String.IsNullOrEmpty(this.imageSrc) ? this.context.ConvertUrl(this.imageSrc)
                : this.ImageUrl);
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            writer.WriteEndTag();
        }

        /// <summary>
        /// imageUrl and hoverImageUrl are only sent when a hover image is set, and both are
        /// resolved through Page.GetWebResourceUrl.
        /// </summary>
        protected override void InitScript()
        {
            base.InitScript();
            if (!String.IsNullOrEmpty(this.imageSrc))
            {
                this.AddScriptProperty("imageSrc", this.imageSrc);
            }
            if (!String.IsNullOrEmpty(this.hoverImage))
            {
                this.AddScriptProperty("imageUrl", this.ImageUrl);
                this.AddScriptProperty("hoverImageUrl", this.HoverImageUrl);
            }
        }

        public string ImageSrc
        {
            get
            {
                return this.imageSrc;
            }
            set
            {
                this.imageSrc = value;
            }
        }

        public string Image
        {
            get
            {
                return this.image;
            }
            set
            {
                this.image = value;
            }
        }

        /// <summary>
        /// Resolves Image as a web resource on every read; it is used for the src attribute only
        /// when ImageSrc is empty.
        /// </summary>
        private string ImageUrl
        {
            get
            {
                return this.Page.GetWebResourceUrl(this.image);
            }
        }

        private string HoverImageUrl
        {
            get
            {
                return this.Page.GetWebResourceUrl(this.hoverImage);
            }
        }

        public string HoverImage
        {
            get
            {
                return this.hoverImage;
            }
            set
            {
                this.hoverImage = value;
            }
        }
    }

}

namespace Galbenia.Web.Script.UI
{
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// 确定取消按扭组
    /// </summary>
    public class OkCancelButton : WebControl
    {
        /// <summary>
        /// Builds new child controls on each call and renders the panel in place of this control,
        /// so the OK button comes first and the Cancel button second.
        /// </summary>
        public override void RenderTag(HtmlTextWriter writer)
        {
            HPanel control = this.CreateControl<HPanel>();
            OkButton ok = CreateControl<OkButton>();
            control.AddItem(null, ok);
            CancelButton cancel = CreateControl<CancelButton>();
            control.AddItem(null, cancel);
            control.RenderTag(writer);
        }
    }
}
