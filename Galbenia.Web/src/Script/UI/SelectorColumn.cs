/*
 * Grid column editor that opens a selector page to choose a value. The popup page and size live in
 * local fields or, when a Selector is attached, on that selector; values set before the Selector
 * is assigned stay in the local fields and are no longer read afterwards. InitScript sends
 * settings and handlers to client script, converting the selector page URL through the context and
 * preparing an attached selector first. The display field defaults to DataField plus the
 * selector's default display field, and that also shapes the column's default name.
 */
using Galbenia.Web;

namespace Galbenia.Web.Script.UI
{
    public class SelectorColumn : Column
    {
        private string displayField;
        private string selectorPage;
        private int selectorWidth;
        private int selectorHeight;
        private bool buttonVisible = true;
        private string onEnterPress;
        private string onButtonClick;
        private string onSelectorInit;
        private string onSelectorLoaded;
        private string onSelectorBeforeSelected;
        private string onSelectorSelected;
        private string onShortcutPress;
        private string onGetSelectorPage;
        private Selector selector;
        private bool selectOnly;
        private bool allowHandInput;
        private Shortcut shortcut;
        /// <summary>
        /// The default of 100 matches the value passed alongside delayTime in InitScript.
        /// </summary>
        private int delayTime = 100;
        private int maxByteLength;
        private int maxLength;
        protected override string GetScriptTypeName()
        {
            return "SelectorColumn";
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("displayField", DisplayField);
            // SelectorPage resolves through the attached selector when there is one, and
            // ConvertUrl turns it into a client-usable URL.
            AddScriptProperty("selectorPage", Context.ConvertUrl(SelectorPage));
            AddScriptProperty("selectorWidth", SelectorWidth, 0);
            AddScriptProperty("selectorHeight", SelectorHeight, 0);
            AddScriptProperty("selectOnly", this.selectOnly, false);
            AddScriptProperty("allowHandInput", allowHandInput, false);
            AddScriptProperty("shortcut", this.shortcut, Galbenia.Web.Script.Shortcut.None);
            AddScriptProperty("delayTime", this.delayTime, 100);
            AddScriptProperty("buttonVisible", this.buttonVisible, true);
            // maxByteLength is sent only when positive, while maxLength is always passed.
            if (maxByteLength > 0)
            {
                AddScriptProperty("maxByteLength", maxByteLength, 0);
            }
            AddScriptProperty("maxLength", maxLength, 0);
            // SetPage must come before InitScript so a subclass hook can use Page, and both come
            // before ScriptTypeFullName is read.
            if (HasSelector)
            {
                selector.SetPage(this.Page);
                selector.InitScript();
                AddScriptProperty("selectorType", selector.ScriptTypeFullName);
            }
            AddScriptEvent("enterPress", onEnterPress);
            AddScriptEvent("buttonClick", onButtonClick);
            AddScriptEvent("selectorInit", onSelectorInit);
            AddScriptEvent("selectorLoaded", onSelectorLoaded);
            AddScriptEvent("selectorBeforeSelected", onSelectorBeforeSelected);
            AddScriptEvent("selectorSelected", onSelectorSelected);
            AddScriptEvent("shortcutPress", onShortcutPress);
            AddScriptEvent("getSelectorPage", onGetSelectorPage);
        }

        public string DisplayField
        {
            get
            {
                // An explicit value wins. Otherwise DataField "Customer" and default display field
                // "Name" give "Customer.Name"; with no selector or no default, the empty or null
                // value is returned as is.
                string _displayField = displayField;
                if (string.IsNullOrEmpty(_displayField))
                {
                    if (HasSelector && !string.IsNullOrEmpty(selector.DefaultDisplayField))
                    {
                        _displayField = DataField + "." + selector.DefaultDisplayField;
                    }
                }
                return _displayField;
            }
            set { displayField = value; }
        }

        /// <summary>
        /// For example, DataField "Customer" and DisplayField "Customer.Name" give
        /// "Customer_Customer.Name"; without a display field the name is just DataField.
        /// </summary>
        protected internal override string GetDefaultName()
        {
            string _displayField = DisplayField;
            return (DataField + ((string.IsNullOrEmpty(_displayField) ? null : "_" + _displayField)));
        }

        private bool HasSelector
        {
            get
            {
                return selector != null;
            }
        }
        /// <summary>
        /// 延时事件事件
        /// </summary>
        public int DelayTime
        {
            get { return this.delayTime; }
            set { this.delayTime = value; }
        }
        /// <summary>
        /// 选择器页面的路径
        /// </summary>
        public string SelectorPage
        {
            get
            {
                // Reads the attached selector when present; the setter writes to the same place,
                // so the local field is used only while no selector is attached.
                if (!HasSelector)
                {
                    return selectorPage;
                }
                return selector.SelectorPage;
            }
            set
            {
                if (HasSelector)
                {
                    selector.SelectorPage = value;
                }
                else
                {
                    selectorPage = value;
                }
            }
        }
        /// <summary>
        /// 显示选择按钮
        /// </summary>
        public bool ButtonVisible
        {
            get { return this.buttonVisible; }
            set { this.buttonVisible = value; }
        }
        /// <summary>
        /// 选择器页面的宽度
        /// </summary>
        public int SelectorWidth
        {
            get
            {
                // Same local-or-selector rule as SelectorPage.
                if (!HasSelector)
                {
                    return selectorWidth;
                }
                return selector.SelectorWidth;
            }
            set
            {
                if (HasSelector)
                {
                    selector.SelectorWidth = value;
                }
                else
                {
                    selectorWidth = value;
                }
            }
        }
        /// <summary>
        /// 选择器页面的高度
        /// </summary>
        public int SelectorHeight
        {
            get
            {
                // Same local-or-selector rule as SelectorPage.
                if (!HasSelector)
                {
                    return selectorHeight;
                }
                return selector.SelectorHeight;
            }
            set
            {
                if (HasSelector)
                {
                    selector.SelectorHeight = value;
                }
                else
                {
                    selectorHeight = value;
                }
            }
        }
        /// <summary>
        /// 仅选择
        /// </summary>
        public bool SelectOnly
        {
            get
            {
                return this.selectOnly;
            }
            set
            {
                this.selectOnly = value;
            }
        }
        /// <summary>
        /// 允许手工输入
        /// </summary>
        public bool AllowHandInput
        {
            get { return allowHandInput; }
            set { allowHandInput = value; }
        }
        /// <summary>
        /// 快捷方式
        /// </summary>
        public Shortcut Shortcut
        {
            get { return shortcut; }
            set { shortcut = value; }
        }
        /// <summary>
        /// 最大字符数
        /// </summary>
        public int MaxLength
        {
            get
            {
                return this.maxLength;
            }
            set
            {
                this.maxLength = value;
            }
        }
        /// <summary>
        /// 最大字节数
        /// </summary>
        public int MaxByteLength
        {
            get { return this.maxByteLength; }
            set { this.maxByteLength = value; }
        }
        /// <summary>
        /// 当按下回车键时发生的事件
        /// </summary>
        public string OnEnterPress
        {
            get
            {
                return this.onEnterPress;
            }
            set
            {
                this.onEnterPress = value;
            }
        }
        /// <summary>
        /// 当选择框被点击时触发的事件
        /// </summary>
        public string OnButtonClick
        {
            get { return this.onButtonClick; }
            set { this.onButtonClick = value; }
        }
        /// <summary>
        /// 选择器的初始化事件
        /// </summary>
        public string OnSelectorInit
        {
            get
            {
                return this.onSelectorInit;
            }
            set
            {
                this.onSelectorInit = value;
            }
        }
        /// <summary>
        /// 当选择器完成加载的时触发的事件
        /// </summary>
        public string OnSelectorLoaded
        {
            get
            {
                return this.onSelectorLoaded;
            }
            set
            {
                this.onSelectorLoaded = value;
            }
        }
        /// <summary>
        /// 选择之前发生的事件
        /// </summary>
        public string OnSelectorBeforeSelected
        {
            get { return this.onSelectorBeforeSelected; }
            set { this.onSelectorBeforeSelected = value; }
        }
        /// <summary>
        /// 获取选择器路径时触发的事件
        /// </summary>
        public string OnGetSelectorPage
        {
            get { return onGetSelectorPage; }
            set { onGetSelectorPage = value; }
        }
        /// <summary>
        /// 选定后发生的事件
        /// </summary>
        public string OnSelectorSelected
        {
            get
            {
                return this.onSelectorSelected;
            }
            set
            {
                this.onSelectorSelected = value;
            }
        }
        /// <summary>
        /// 快捷键按下时发生的事件
        /// </summary>
        public string OnShortcutPress
        {
            get
            {
                return this.onShortcutPress;
            }
            set
            {
                this.onShortcutPress = value;
            }
        }
        /// <summary>
        /// 控件的选择器
        /// </summary>
        public Selector Selector
        {
            get { return selector; }
            // Assigning a selector does not copy the locally stored page and size into it.
            set { selector = value; }
        }
    }
}
