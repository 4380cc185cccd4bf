/*
 * Checkbox, radio button and switch controls. CustomCheckBox wraps an input in a div: BeginRender
 * opens the div with the box CSS class plus the control's own class and style, then clears those
 * so the base input rendering does not repeat them. Render adds the type, the checked state and a
 * fixed value of "true", and EndRender closes the input, writes an optional localized label and
 * closes the div. CheckBox and RadioButton supply only the class name, script type and input type;
 * RadioButton also writes a page-scoped name attribute that groups its buttons. SwitchButton is a
 * separate div-based control that passes its state to script.
 */
using System.ComponentModel;
using Galbenia.Web;
using Galbenia.Web.Html;
using Galbenia.Web.Script;
using Galbenia.Language;

namespace Galbenia.Web.Script.UI
{
    /// <summary>
    /// 多选框、单选框的基类
    /// </summary>
    public abstract class CustomCheckBox : CustomInput
    {
        /// <summary>
        /// One flag feeds both the client script property and the HTML checked attribute, so server
        /// and client start from the same state.
        /// </summary>
        private bool _checked;
        private string onClick;
        private string textColor;
        /// <summary>
        /// 初始化脚本
        /// </summary>
        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("readOnly", this.ReadOnly, false);
            AddScriptProperty("checked", this._checked, false);
            AddScriptEvent("click", onClick);
        }

        /// <summary>
        /// 不同的多选框类型返回不同的Css样式
        /// </summary>
        /// <returns>返回多选框所用的Css样式</returns>
        protected virtual string GetBoxCssClass()
        {
            // The base returns an empty string, so the div class becomes " ChkBoxStyle"; CheckBox
            // yields "CheckBox ChkBoxStyle".
            return "";
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            string boxCssClass = GetBoxCssClass() + " ChkBoxStyle";
            writer.WriteBeginDiv();
            // The box class and the user's CssClass are merged on the wrapper div, not on the
            // input itself.
            writer.WriteClassAttribute(HtmlUtils.JoinCssClass(boxCssClass, this.CssClass));
            writer.WriteStyleAttribute(this.Style.Value);
            // CssClass and Style are consumed here and cleared so base.BeginRender does not write
            // them again on the input; after one render the control no longer holds these values.
            this.CssClass = string.Empty;
            // Visibility must be read before Style.Clear() below.
            if (!this.Style.Visible)
            {
                writer.WriteStyleAttribute("display:none");
            }
            // Clearing must come after the style and visibility have been written to the div and
            // before base.BeginRender starts the input.
            this.Style.Clear();
            base.BeginRender(writer);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            writer.WriteTypeAttribute(this.GetInputTypeName());
            writer.WriteCheckedAttribute(this._checked);
            // The posted value is always "true" for a checked box, whichever box it is; the name
            // attribute is what tells boxes apart.
            writer.WriteValueAttribute("true");
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            // Closes the input element so the label below becomes a sibling inside the wrapper div
            // rather than a child of the input.
            writer.WriteEndInlineTag(false);

            if (!string.IsNullOrEmpty(this.Text))
            {
                // With LangID set, the text is looked up through AppLanguage, with Text passed
                // along as well; without it, Text is used as is.
                string text = string.IsNullOrEmpty(this.LangID) ? this.Text : AppLanguage.GetText(this.LangID, this.Text);
                // The label references ClientID so it is tied to the input, and it carries
                // TextColor and the control's visibility.
                writer.WriteInlineLabel(text, ClientID, AccessKey, this.Visible, true, textColor, null, null, null, "_text");
            }
            // Closes the div opened in BeginRender.
            writer.WriteEndTag();
        }

        public string TextColor
        {
            get { return textColor; }
            set { textColor = value; }
        }

        /// <summary>
        /// 说明是否被选中
        /// </summary>
        public bool Checked
        {
            get { return _checked; }
            set { _checked = value; }
        }

        /// <summary>
        /// 多选框被点击时触发的事件
        /// </summary>
        public string OnClick
        {
            get { return onClick; }
            set { onClick = value; }
        }
    }

    /// <summary>
    /// 多选框控件
    /// </summary>
    public class CheckBox : CustomCheckBox
    {
        private const string cCheckBox = "CheckBox";

        /// <summary>
        /// 返回多选框所用的Css样式
        /// </summary>
        protected override string GetBoxCssClass()
        {
            return cCheckBox;
        }

        protected override string GetScriptTypeName()
        {
            return cCheckBox;
        }

        protected override string GetInputTypeName()
        {
            return "checkbox";
        }
    }

    /// <summary>
    /// 单选框控件
    /// </summary>
    public class RadioButton : CustomCheckBox
    {
        private const string cRadioButton = "RadioButton";
        /// <summary>
        /// The default group is "RadioButton", so every radio on a page without a GroupName falls
        /// into one shared group.
        /// </summary>
        private string groupName = cRadioButton;

        /// <summary>
        /// 获取或设置控件所属的分组名称，同一组之间有互相影响
        /// </summary>
        public string GroupName
        {
            get { return groupName; }
            set { groupName = value; }
        }

        /// <summary>
        /// 返回单选框所用的Css样式
        /// </summary>
        protected override string GetBoxCssClass()
        {
            return cRadioButton;
        }
        protected override string GetScriptTypeName()
        {
            return cRadioButton;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            // For example, Page.ID "Main" and group "Sex" give the name "Main$Sex"; browsers allow
            // only one checked radio per name, which makes the buttons mutually exclusive.
            string nameAttributeValue = string.Format("{0}${1}", Page.ID, groupName);
            writer.WriteNameAttribute(nameAttributeValue);
        }

        protected override string GetInputTypeName()
        {
            return "radio";
        }
    }

    /// <summary>
    /// 开关控件
    /// </summary>
    public class SwitchButton : WebControl
    {
        private const string cSwitchButton = "SwitchButton";
        private bool _checked = false;
        private string _text;
        private string onClick;
        private string onChange;

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("checked", this._checked, false);
            AddScriptProperty("text", this._text);
            AddScriptEvent("click", onClick);
            AddScriptEvent("change", onChange);
        }

        /// <summary>
        /// 按钮显示的宽度
        /// </summary>
        public int Width
        {
            // Width is stored on Style rather than in a field of its own.
            get { return Style.Width; }
            set { Style.Width = value; }
        }

        /// <summary>
        /// 表示开关按钮是开还是关
        /// </summary>
        public bool Checked
        {
            get { return _checked; }
            set { _checked = value; }
        }

        /// <summary>
        /// 开关所表示的文本
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        /// 开关被点击时发生的事件
        /// </summary>
        public string OnClick
        {
            get { return onClick; }
            set { onClick = value; }
        }

        /// <summary>
        /// 当值发生改变时触发的事件
        /// </summary>
        public string OnChange
        {
            get { return onChange; }
            set { onChange = value; }
        }

        /// <summary>
        /// 获得Css样式类型
        /// </summary>
        protected override string GetCssClass()
        {
            return cSwitchButton;
        }

        protected override string GetScriptTypeName()
        {
            return cSwitchButton;
        }

        /// <summary>
        /// Does not call base.BeginRender; it only opens a plain div, which EndRender closes after
        /// the base output.
        /// </summary>
        protected override void BeginRender(HtmlTextWriter writer)
        {
            writer.WriteBeginDiv();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            writer.WriteEndTag();
        }
    }
}
