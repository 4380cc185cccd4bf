/*
 * Base for editable input controls. It keeps the edit's text, width and behaviour settings as
 * server properties. Render adds readonly, spellcheck and autocomplete attributes, and InitScript
 * copies the settings into the script property and event maps that ScriptControl turns into the
 * client create call. Values equal to a passed default are left out of the map. A required edit
 * that is bound to a data field also registers a server-side not-empty validation.
 */
using System;
using Galbenia.Web.Constants;

namespace Galbenia.Web.Script.UI
{
    public abstract class CustomEdit : WebControl
    {
        #region Fields (16) 

        private bool readOnly;
        private string text;
        private string nullDisplayText;
        /// <summary>
        /// 100 is the default delay, and InitScript omits delayTime while it still holds 100.
        /// </summary>
        private int delayTime = 100;
        private string replaceText;
        private string onChange;
        private string onTextChanged;
        private bool allowTags;
        private bool required;

        /// <summary>
        /// Starts from the shared constant and is always sent to the client, because InitScript
        /// passes no default for it.
        /// </summary>
        private bool needFilterChars = GalbeniaConstants.DefaultNeedFilterChars;
        /// <summary>
        /// The public field and the AllowWidthDrag property share this value; InitScript leaves out
        /// the default true.
        /// </summary>
        public bool allowWidthDrag = true;

        #endregion Fields 

        #region Public Methods (1) 

        protected override string GetCssClass()
        {
            return "Edit";
        }

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            // These attributes follow the class, id, enabled, tab index and title written by the
            // base Render, and come before the style attribute that is written at EndRender.
            writer.WriteReadOnlyAttribute(ReadOnly);

            // 设置 spellcheck=false 和 autocomplete=off 来关掉校正和历史记录。
            writer.WriteAttribute("spellcheck", "false");
            writer.WriteAttribute("autocomplete", "off");
        }

        public override void RegisterInitScript(HtmlTextWriter writer)
        {
            base.RegisterInitScript(writer);
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddHelpInfoProperty();
            AddScriptProperty("delayTime", delayTime, 100);
            AddScriptProperty("replaceText", replaceText);
            // Text goes through the string overload, so a null or empty text sends no text
            // property.
            AddScriptProperty("text", Text);
            AddScriptProperty("nullDisplayText", nullDisplayText);
            AddScriptEvent("change", onChange);
            AddScriptProperty("needFilterChars", needFilterChars);
            AddScriptEvent("textChanged", onTextChanged);
            AddScriptEvent("delayChanged", OnDelayChanged);
            AddScriptProperty("allowTags", allowTags, false);
            AddScriptProperty("allowWidthDrag", allowWidthDrag, true);
            // Both conditions are needed because the validator is keyed by the data field.
            // Required without a DataField adds neither the validation nor the required flag.
            if (required && !String.IsNullOrEmpty(DataField))
            {
                context.SetValidation(DataField, new Galbenia.Web.Validation.Validators.NotEmptyAttribute());
                AddScriptProperty("required", true);
            }
            AddScriptEvent("focus", onFocus);
            AddScriptEvent("blur", onBlur);
        }

        /// <summary>
        /// Looks up help by the control's GUID and sends it as helpInfo. Nothing is added when
        /// there is no help manager or no entry for this GUID.
        /// </summary>
        protected virtual void AddHelpInfoProperty()
        {
            if (Settings.HelpManager == null)
            {
                return;
            }
            HelpInfo info = Settings.HelpManager.GetHelpInfo(GUID);
            if (info == null)
            {
                return;
            }
            AddScriptProperty("helpInfo", info.ToObject());
        }

        #endregion Public Methods 

        #region Protected Methods (1) 

        /// <summary>
        /// WidthWithUnit sets this to Percent when it is given a width string that is not numeric.
        /// </summary>
        protected CssLengthUnit widthUnit;

        #endregion Protected Methods 

        #region Public Properties (18) 

        public int DelayTime
        {
            get { return delayTime; }
            set { delayTime = value; }
        }

        public virtual bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; }
        }

        /// <summary>
        /// 设置或获取是否需要过滤非法字符。
        /// </summary>
        public bool NeedFilterChars
        {
            get { return needFilterChars; }
            set { needFilterChars = value; }
        }

        public bool AllowWidthDrag 
        {
            get { return allowWidthDrag; }
            set { allowWidthDrag = value; }
        }
        /// <summary>
        /// 设置或获取文本框的文本。
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public int Width
        {
            get { return Style.Width; }
            set
            {
                // Widths under 22 throw before the style changes, so a failed set leaves the old
                // width in place.
                if (value < 22)
                {
                    throw new Exception("编辑框的宽度至少要有 " + 22);
                }
                Style.Width = value;
            }
        }

        public string WidthWithUnit
        {
            get
            {
                return Style.WidthWithUnit;
            }
            set
            {
                int n;
                // A plain integer such as "200" goes through the same minimum check as Width. Any
                // other string, for example "50%" or "10em", is stored as given and sets widthUnit
                // to Percent.
                if (Int32.TryParse(value, out n))
                {
                    if (n < 22)
                    {
                        throw new Exception("编辑框的宽度至少要有 " + 22);
                    }
                    Style.Width = n;
                }
                else
                {
                    Style.WidthWithUnit = value;
                    this.widthUnit = CssLengthUnit.Percent;
                }
            }
        }

        /// <summary>
        /// 设置空值时的显示文本。
        /// </summary>
        public string NullDisplayText
        {
            get { return nullDisplayText; }
            set { nullDisplayText = value; }
        }

        /// <summary>
        /// 获取或设置替代文本。
        /// </summary>
        public string ReplaceText
        {
            get { return replaceText; }
            set { replaceText = value; }
        }

        /// <summary>
        /// 获取或设置当值改变时执行的脚本。
        /// </summary>
        public string OnChange
        {
            get { return onChange; }
            set { onChange = value; }
        }

        /// <summary>
        /// 获取或设置当延时改变触发 TextChanged 事件时执行的脚本。
        /// </summary>
        public string OnTextChanged
        {
            get { return onTextChanged; }
            set { onTextChanged = value; }
        }

        public string OnDelayChanged{ get; set; }

        public bool AllowTags
        {
            get { return allowTags; }
            set { allowTags = value; }
        }

        public bool Required
        {
            get { return required; }
            set { required = value; }
        }

        #endregion Public Properties 

        #region Fields (2) 

        private string onFocus;
        private string onBlur;

        #endregion Fields 

        #region Public Properties (2) 

        public string OnFocus
        {
            get { return onFocus; }
            set { onFocus = value; }
        }

        public string OnBlur
        {
            get { return onBlur; }
            set { onBlur = value; }
        }

        #endregion Public Properties 
    }
}
