/*
 * Defines the data display controls used inside list templates: a click-aware base, a text base
 * that renders as a link or span, and concrete text, index, number and image types that each name
 * their client script type. Each control opens its element in BeginRender and closes it in
 * EndRender after the base step has run. InitScript adds the properties and events each type
 * passes to its client object. OnClick feeds both the markup choice and the script event list, so
 * one setting changes the element and its client behaviour together.
 */
using System;
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
    /// <summary>
    /// 自定义控件
    /// </summary>
    public abstract class CustomControl : DataControl
    {
        private string _onClick;

        public string OnClick
        {
            get { return _onClick; }
            set { _onClick = value; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            // The pointer cursor is set only when a click handler exists, and only after
            // base.Render has run.
            if (!string.IsNullOrEmpty(OnClick))
            {
                Style.Cursor = "pointer";
            }
        }

        protected override void InitScript()
        {
            base.InitScript();

            AddScriptEvent("click", OnClick);
        }
    }

    /// <summary>
    /// 自定义文本
    /// </summary>
    public abstract class CustomText : CustomControl
    {
        /// <summary>
        /// 值
        /// </summary>
        private string _text;

        /// <summary>
        /// 替换文本字段
        /// </summary>
        private string replaceText;

        protected override string GetCssClass()
        {
            return "DataText";
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            // With a click handler the text is wrapped in an anchor whose javascript:; href does
            // nothing, so the element is clickable without navigating. Otherwise a plain span is
            // opened. base.BeginRender is not called here.
            if (!string.IsNullOrEmpty(OnClick))
            {
                writer.WriteBeginA();
                writer.WriteHrefAttribute("javascript:;");
            }
            else
            {
                writer.WriteBeginSpan();
            }
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);

            // Hint becomes the title attribute and Text the element content, both written after
            // base.EndRender. WriteEndTag then closes whichever element BeginRender opened, anchor
            // or span.
            if (!string.IsNullOrEmpty(Hint))
            {
                writer.WriteTitleAttribute(Hint);
            }
            writer.WriteText(Text);

            writer.WriteEndTag();
        }

        protected override void InitScript()
        {
            base.InitScript();
            // Text and ReplaceText go to the client object under these names. Subclasses call this
            // first and add their own properties after.
            AddScriptProperty("text", Text);
            AddScriptProperty("replaceText", replaceText);
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public string ReplaceText
        {
            get { return replaceText; }
            set { replaceText = value; }
        }
    }

    /// <summary>
    /// 数据序号列
    /// </summary>
    public class DataIndex : CustomText
    {
        protected override string GetScriptTypeName()
        {
            return "DataIndex";
        }

        protected override void InitScript()
        {
            base.InitScript();
        }
    }

    /// <summary>
    /// 数据文本列
    /// </summary>
    public class DataText : CustomText
    {
        private string _dataHintField;
        protected override string GetScriptTypeName()
        {
            return "DataText";
        }

        private string _onMouseOver;

        private bool _isMemo;

        protected override void InitScript()
        {
            // The hint field, the memo flag and the mouse-over handler are added after the shared
            // text properties from CustomText.
            base.InitScript();

            AddScriptProperty("dataHintField", DataHintField);
            AddScriptProperty("isMemo", IsMemo);
            AddScriptEvent("mouseOver", _onMouseOver);

        }

        public string DataHintField
        {
            get { return _dataHintField; }
            set { _dataHintField = value; }
        }
        public string OnMouseOver
        {
            get { return _onMouseOver; }
            set { _onMouseOver = value; }
        }

        public bool IsMemo
        {
            get { return _isMemo; }
            set { _isMemo = value; }
        }
    }

    /// <summary>
    /// 数据数字列
    /// </summary>
    public class DataNumber : CustomText
    {
        protected override string GetScriptTypeName()
        {
            return "DataNumber";
        }
    }

    /// <summary>
    /// 数据图片列
    /// </summary>
    public class DataImage : CustomControl
    {
        /// <summary>
        /// 链接
        /// </summary>
        private string _url;

        /// <summary>
        /// 源地址
        /// </summary>
        private string _src;

        /// <summary>
        /// 对齐方式
        /// </summary>
        private HAlign _hAlign;

        protected override string GetScriptTypeName()
        {
            return "DataImage";
        }

        public string OnMouseOver
        {
            get { return _onMouseOver; }
            set { _onMouseOver = value; }
        }

        private string _onMouseOver;

        public string OnDblClick
        {
            get { return _onDblClick; }
            set { _onDblClick = value; }
        }

        /// <summary>
        /// 类型字段
        /// </summary>
        private string storeTypeField = "";

        private string _onDblClick;

        protected override void BeginRender(HtmlTextWriter writer)
        {
            // A non-None alignment wraps the image in a div carrying that text-align. EndRender
            // closes the div under the same test, so the tags stay balanced.
            if (HAlign != HAlign.None)
            {
                writer.WriteBeginDiv();
                writer.WriteStyleAttribute("text-align:" + HtmlTextWriter.HAlignToString(HAlign, true));
            }
            // Margin auto is put on the control's style before the img tag is opened.
            Style.Margin = "auto";
            writer.WriteBeginImg();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            // Picks the image source, and Url wins over Src. A value starting with "http" in any
            // letter case, which also covers "https", is used unchanged. Any other value is
            // resolved through Page.GetWebResourceUrl; for example, an empty Url with Src
            // "Images.logo.png" resolves that Src. With neither set, the blank icon from the
            // library's own resources is used, so the img always gets a src attribute.
            string value;

            const string http = "http";

            if (!string.IsNullOrEmpty(_url))
            {
                if (_url.ToLower().StartsWith(http))
                {
                    value = _url;
                }
                else
                {
                    value = Page.GetWebResourceUrl(_url);
                }
                writer.WriteSrcAttribute(value);
            }
            else if (!string.IsNullOrEmpty(_src))
            {
                if (_src.ToLower().StartsWith(http))
                {
                    value = _src;
                }
                else
                {
                    value = Page.GetWebResourceUrl(_src);
                }
                writer.WriteSrcAttribute(value);
            }
            else
            {
                writer.WriteSrcAttribute(Page.GetGalbeniaWebResourceUrl("skins/ui/icons/blank.gif"));
            }

            // The first end tag closes the img. The second closes the wrapping div and is written
            // only when an alignment is set.
            writer.WriteEndTag();

            if (HAlign != HAlign.None)
            {
                writer.WriteEndTag();
            }

        }

        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }

        public string Src
        {
            get { return _src; }
            set { _src = value; }
        }

        public HAlign HAlign
        {
            get { return _hAlign; }
            set { _hAlign = value; }
        }

        public int Width
        {
            get { return Style.Width; } set { Style.Width = value; }
        }

        public int Height
        {
            get { return Style.Height; } set { Style.Height = value; }
        }

        public string StoreTypeField
        {
            get { return storeTypeField; }
            set { storeTypeField = value; }
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptEvent("mouseOver", _onMouseOver);
            AddScriptEvent("dblClick", _onDblClick);
            // storeTypeField starts as an empty string, and that same value is passed as the third
            // argument here.
            AddScriptProperty("storeTypeField", storeTypeField, "");
        }
    }
}
