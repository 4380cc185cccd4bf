/*
 * The common base for rendered controls. It holds label, tab, style, report and event settings,
 * writes the shared HTML attributes in Render and the style attribute in EndRender, and fills the
 * script maps in InitScript. Inside a layout group that it supports, DoTag hands the control and
 * its label to the group instead of rendering. Labels with a LangID are translated through
 * AppLanguage. The report and resize settings are sent whenever their setters have run, even when
 * they hold the default.
 */
using System;
using System.Linq;
using Galbenia.Language;
using Galbenia.Web.Html;

namespace Galbenia.Web.Script.UI
{
    public class WebControl : ScriptControl, IWebControl
    {
        #region Fields (12) 

        private bool enabled = true;
        /// <summary>
        /// -2 is the default value that InitScript leaves out. TabStop reads true only for values
        /// of 0 or more.
        /// </summary>
        private int tabIndex = -2;
        private bool tabOnEnter = true;
        private CssStyleCollection style = new CssStyleCollection();
        private string additionalCssClass;
        private string label;
        private string labelStyle;
        private string labelCssClass;
        private string reportField;
        private bool reportVisible = true;
        private bool showLabel = true;
        /// <summary>
        /// Auto is the default. resizeMode is sent only after the setter has run and set isSetMode.
        /// </summary>
        private ResizeMode _resizeMode = ResizeMode.Auto;
        /// <summary>
        /// When a subclass sets this to false, DoTag renders it directly even inside a layout
        /// group.
        /// </summary>
        protected bool SupportsLayout = true;

        #endregion Fields 

        #region Constructors (1) 

        public WebControl()
        {
        }

        #endregion Constructors 

        #region Public Methods (1) 

        public override void DoTag(HtmlTextWriter writer)
        {
            // When the parent is a layout group and layout is supported, the group receives the
            // label and this control through AddItem and nothing is written here. Otherwise
            // rendering goes through the base DoTag.
            if (Parent is ILayoutGroup && SupportsLayout)
            {
                ILayoutGroup panel = (ILayoutGroup)Parent;
                // With a LangID the label is translated by AppLanguage.GetText. If the label ends
                // in a full-width or ASCII colon, that colon is appended after the translation, so
                // "Name:" becomes GetText(LangID, "Name:") + ":". Without a LangID the label is
                // used as is.
                string label = !String.IsNullOrEmpty(Label) ?
                    (!String.IsNullOrEmpty(this.LangID) ?
                    ((this.Label.LastOrDefault() != '：' && this.Label.LastOrDefault() != ':') ? AppLanguage.GetText(this.LangID, this.Label) : AppLanguage.GetText(this.LangID, this.Label) + this.Label.Last().ToString())
                    : Label) : Label;
                
                panel.AddItem(label, this);
            }
            else
            {
                base.DoTag(writer);
            }
        }

        #endregion Public Methods 

        #region Public Properties (7) 

        /// <summary>
        /// 设置或获取标签文本。
        /// </summary>
        public string Label
        {
            get { return label; }
            set { label = value; }
        }

        /// <summary>
        /// 设置或获取标签式样。
        /// </summary>
        public string LabelStyle
        {
            get
            {
                return labelStyle;
            }
            set
            {
                // ClientCreate is switched on only if the parent is already a FlowPanel when this
                // setter runs. That flag is what makes InitScript send labelStyle and
                // labelCssClass.
                if (this.parent is FlowPanel)
                {
                    ClientCreate = true;
                }
                labelStyle = value;
            }
        }

        /// <summary>
        /// 设置或获取标签样式类。
        /// </summary>
        public string LabelCssClass
        {
            get
            {
                return labelCssClass;
            }
            set
            {
                if (this.parent is FlowPanel)
                {
                    ClientCreate = true;
                }
                labelCssClass = value;
            }
        }

        public string LabelHint
        {
            get { return labelHint; }
            set { labelHint = value; }
        }
        

        /// <summary>
        /// 获取或设置报表字段。
        /// </summary>
        public string ReportField
        {
            get { return reportField; }
            set { reportField = value; }
        }
        /// <summary>
        /// 获取或设置是否允许报表打印。
        /// </summary>
        public bool ReportVisible
        {
            get { return reportVisible; }
            set
            {
                reportVisible = value;
                // Marks the value as set, so InitScript sends reportVisible even when it is true.
                isSetReport = true;
            }
        }

        /// <summary>
        /// 获取或设置是否显示标签。
        /// </summary>
        public bool ShowLabel
        {
            get { return showLabel; }
            set { showLabel = value; }
        }

        #endregion Public Properties 

        #region Protected Methods (9) 

        bool isSetMode = false;
        protected override void Render(HtmlTextWriter writer)
        {
            // The class attribute joins the class from GetCssClass with CssClass. The title
            // attribute is skipped for buttons when the browser is an iPad or iPhone.
            writer.WriteClassAttribute(HtmlUtils.JoinCssClass(GetCssClass(), additionalCssClass));
            writer.WriteIdAttribute(ClientID);
            writer.WriteEnabledAttribute(enabled);
            writer.WriteTabIndexAttribute(tabIndex);
            if (!(this is Button) || !(context.Browser.IsIPad || context.Browser.IsIPhone))
            {
                writer.WriteTitleAttribute(hint);
            }
        }

        public string UITag
        {
            get { return uiTag; }
            set { uiTag = value; }
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            // The style attribute is written after the subclass attributes, and Input closes the
            // element after this.
            writer.WriteStyleAttribute(style.Value);
        }

        public override void RegisterInitScript(HtmlTextWriter writer)
        {
            // Nothing is registered without an ID. The ID serves both as the page registration key
            // and as the source of the element's client id.
            string id = ID;
            if (!String.IsNullOrEmpty(id))
            {
                RegisterInitScript(id, id);
            }
        }

        protected virtual string GetCssClass()
        {
            return null;
        }

        /// <summary>
        /// 显示模式
        /// </summary>
        public ResizeMode ResizeMode
        {
            get
            {
                return _resizeMode;
            }
            set
            {
                _resizeMode = value;
                // Records an explicit set, so resizeMode is sent even when it is Auto.
                isSetMode = true;
            }
        }
        protected override void InitScript()
        {
            AddScriptProperty("tag", tag);
            // The access key is sent as the character code of its uppercase form, so 'a' becomes
            // 65. The null char, code 0, is skipped as the default.
            AddScriptProperty("accessKey", (int)Char.ToUpper(accessKey), (int)0);
            AddScriptProperty("tabOnEnter", tabOnEnter, (bool)true);
            AddScriptProperty("tabIndex", tabIndex, (int)-2);
            AddScriptProperty("enabled", enabled, (bool)true);
            AddScriptProperty("dataField", DataField);
            AddScriptProperty("langId", LangID);
            // This is the same label resolution as in DoTag.
            string label = !String.IsNullOrEmpty(Label) ?
                    (!String.IsNullOrEmpty(this.LangID) ?
                    ((this.Label.LastOrDefault() != '：' && this.Label.LastOrDefault() != ':') ? AppLanguage.GetText(this.LangID, this.Label) : AppLanguage.GetText(this.LangID, this.Label) + this.Label.Last().ToString())
                    : Label) : Label;
            AddScriptProperty("label", label);
            AddScriptProperty("showLabel", showLabel, true);
            // Label styling is sent only when ClientCreate is on.
            if (this.ClientCreate)
            {
                AddScriptProperty("labelStyle", this.labelStyle);
                AddScriptProperty("labelCssClass", this.labelCssClass);
            }
            AddScriptProperty("textColor", TextColor);
            AddScriptProperty("reportField", ReportField);
            if (this.isSetReport)
            {
                AddScriptProperty("reportVisible", reportVisible);
            }
            if (this.isSetMode)
            {
                AddScriptProperty("resizeMode", _resizeMode);
            }
            AddScriptEvent("labelClick", onLabelClick);
            AddScriptEvent("dataBind", onDataBind);
            AddScriptProperty("uiTag", uiTag);
        }

        protected void AddValidationType(Type value)
        {
            Page.ValidationTypes.Add(ClientID, value);
        }

        #endregion Protected Methods 

        #region Public Properties (11) 

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// 设置或获取是否允许编辑。
        /// </summary>
        public virtual bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>
        /// 获取或设置是否允许回车导航到下一个控件。
        /// </summary>
        public bool TabOnEnter
        {
            get { return tabOnEnter; }
            set { tabOnEnter = value; }
        }

        /// <summary>
        /// 获取或设置控件的 Tab 键顺序。
        /// </summary>
        public int TabIndex
        {
            get { return tabIndex; }
            set { tabIndex = value; }
        }

        /// <summary>
        /// 获取或设置控件是否在 Tab 键顺序中的标志。
        /// </summary>
        public bool TabStop
        {
            get { return tabIndex >= 0; }
            set { tabIndex = value ? -2 : -1; }
        }

        public CssStyleCollection Style
        {
            get { return style; }
        }

        public string CssStyle
        {
            get { return style.AdditionalValue; }
            set { style.AdditionalValue = value; }
        }

        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
                // Keeps the style's visibility in step with the control's visibility.
                this.Style.Visible = value;
            }
        }

        /// <summary>
        /// 获取或设置控件悬停时提示。
        /// </summary>
        public string Hint
        {
            get { return hint; }
            set { hint = value; }
        }

        /// <summary>
        /// 设置或获取文本颜色。
        /// </summary>
        public string TextColor
        {
            // The color is stored in the style, so it is rendered with the style attribute and
            // also sent as textColor.
            get { return Style.Color; }
            set { Style.Color = value; }
        }
        /// <summary>
        /// 获取或设置访问键。
        /// </summary>
        public char AccessKey
        {
            get { return accessKey; }
            set { accessKey = value; }
        }

        /// <summary>
        /// 获取或设置样式类。
        /// </summary>
        public string CssClass
        {
            get { return additionalCssClass; }
            set { additionalCssClass = value; }
        }

        internal virtual bool NeedClientScript
        {
            get
            {
                // Any of these identifiers or handlers, or a resize mode other than Auto, makes
                // client script necessary.
                return !String.IsNullOrEmpty(InternalID) ||
                    !String.IsNullOrEmpty(DataField) ||
                    !String.IsNullOrEmpty(ReportField) || !String.IsNullOrEmpty(OnLabelClick) || !String.IsNullOrEmpty(LangID) ||
                    ResizeMode != ResizeMode.Auto;
            }
        }

        #endregion Public Properties 

        #region Fields (3) 

        private string hint;
        private string onLabelClick;
        private string onDataBind;

        #endregion Fields 

        #region Public Properties (2) 

        /// <summary>
        /// 获取或设置当标签点击时发生的事件。
        /// </summary>
        public string OnLabelClick
        {
            get { return onLabelClick; }
            set { onLabelClick = value; }
        }

        /// <summary>
        /// 获取或设置当数据绑定时发生的事件。
        /// </summary>
        public string OnDataBind
        {
            get { return onDataBind; }
            set { onDataBind = value; }
        }

        #endregion Public Properties 

        #region Fields (6) 

        private object tag;
        private char accessKey;
        private string labelHint;
        /// <summary>
        /// A public flag that makes InitScript send labelStyle and labelCssClass. The label style
        /// setters turn it on when the parent is a FlowPanel.
        /// </summary>
        public bool ClientCreate = false;
        private bool isSetReport;
        private string uiTag = null;

        #endregion Fields 
    }
}
