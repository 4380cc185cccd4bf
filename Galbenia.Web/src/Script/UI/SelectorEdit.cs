/*
 * Button-edit input that opens a selector page to choose a value, storing popup page and size
 * locally or on an attached Selector in the same way as the column editor. InitScript passes the
 * value, display field, behaviour flags, the converted selector page URL, the attached selector's
 * script type and the event handlers to client script. Setting SelectOnly also sets ReadOnly on
 * the input.
 */
using Galbenia.Web;
using Galbenia.Web.Script;

namespace Galbenia.Web.Script.UI
{
    public class SelectorEdit : ButtonEdit
    {
        private object _value;
        private string displayField;
        private string selectorPage;
        private int selectorWidth;
        private int selectorHeight;
        private string onSelectorInit;
        private string onSelectorLoaded;
        private string onGetSelectorPage;
        private string onSelectorBeforeSelected;
        private string onSelectorSelected;
        private string onShortcutPress;
        /// <summary>
        /// Defaults to true, matching the value given alongside requiredFlag in InitScript.
        /// </summary>
        private bool requiredFlag = true;
        private Selector selector;
        private bool selectOnly;
        private bool isOpenSinglePage;
        private bool allowHandInput;
        private Shortcut shortcut;
        private bool autoFocusNext;
        private bool trimDelimiters;

        protected override string GetScriptTypeName()
        {
            return "SelectorEdit";
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("displayField", DisplayField);
            AddScriptProperty("allowWidthDrag", allowWidthDrag);
            AddScriptProperty("value", _value);
            AddScriptProperty("selectOnly", this.selectOnly, false);
            AddScriptProperty("isOpenSinglePage", this.isOpenSinglePage, true);
            // ConvertUrl is applied to whichever page path is in effect, local or the selector's.
            AddScriptProperty("selectorPage", Context.ConvertUrl(SelectorPage));
            AddScriptProperty("selectorWidth", SelectorWidth, 0);
            AddScriptProperty("selectorHeight", SelectorHeight, 0);
            AddScriptProperty("requiredFlag", this.requiredFlag, true);
            AddScriptProperty("allowHandInput", allowHandInput, false);
            AddScriptProperty("autoFocusNext", autoFocusNext, false);
            AddScriptProperty("trimDelimiters", trimDelimiters, false);
            AddScriptProperty("shortcut", this.shortcut, Galbenia.Web.Script.Shortcut.None);
            // The selector receives the page before its InitScript hook runs, and its type name is
            // read only afterwards.
            if (HasSelector)
            {
                selector.SetPage(this.Page);
                selector.InitScript();
                AddScriptProperty("selectorType", selector.ScriptTypeFullName);
            }
            AddScriptEvent("selectorInit", onSelectorInit);
            AddScriptEvent("selectorLoaded", onSelectorLoaded);
            AddScriptEvent("selectorBeforeSelected", onSelectorBeforeSelected);
            AddScriptEvent("selectorSelected", onSelectorSelected);
            AddScriptEvent("shortcutPress", onShortcutPress);
            AddScriptEvent("getSelectorPage", onGetSelectorPage);
        }

        /// <summary>
        /// 控件的值
        /// </summary>
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// 选择框中显示的字段。格式为字段0;字段1;...
        /// </summary>
        public string DisplayField
        {
            get
            {
                // An explicit value, which may list several fields separated by semicolons, wins;
                // otherwise DataField "Dept" with default "Name" gives "Dept.Name", and with no
                // selector or default the empty value is returned.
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

        private bool HasSelector
        {
            get
            {
                return selector != null;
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
                // Select-only and read-only change together; clearing SelectOnly also clears
                // ReadOnly, even if ReadOnly had been set on its own.
                this.ReadOnly = value;
            }
        }
        /// <summary>
        /// 快捷方式
        /// </summary>
        public Shortcut Shortcut
        {
            get { return this.shortcut; }
            set { this.shortcut = value; }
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
        /// 打开单选页面
        /// </summary>
        public bool IsOpenSinglePage
        {
            get
            {
                return this.isOpenSinglePage;
            }
            set
            {
                this.isOpenSinglePage = value;
            }
        }
        /// <summary>
        /// 自动到下个控件
        /// </summary>
        public bool AutoFocusNext
        {
            get { return autoFocusNext; }
            set { autoFocusNext = value; }
        }
        /// <summary>
        /// 去空格首位
        /// </summary>
        public bool TrimDelimiters
        {
            get { return trimDelimiters; }
            set { trimDelimiters = value; }
        }
        /// <summary>
        /// 选择器页面的路径
        /// </summary>
        public string SelectorPage
        {
            get
            {
                // Uses the attached selector when present and the local field otherwise; values
                // set before a Selector is assigned stay in the local field and are then ignored.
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
        /// 不能为空
        /// </summary>
        public bool RequiredFlag
        {
            get { return requiredFlag; }
            set { requiredFlag = value; }
        }
        /// <summary>
        /// 选择器初始化时发生的事件
        /// </summary>
        public string OnSelectorInit
        {
            get { return onSelectorInit; }
            set { onSelectorInit = value; }
        }
        /// <summary>
        /// 选择器加载时发生的事件
        /// </summary>
        public string OnSelectorLoaded
        {
            get { return onSelectorLoaded; }
            set { onSelectorLoaded = value; }
        }
        /// <summary>
        /// 获取选择器页面路径时触发的事件
        /// </summary>
        public string OnGetSelectorPage
        {
            get { return onGetSelectorPage; }
            set { onGetSelectorPage = value; }
        }
        /// <summary>
        /// 选择之前发生的事件
        /// </summary>
        public string OnSelectorBeforeSelected
        {
            get { return onSelectorBeforeSelected; }
            set { onSelectorBeforeSelected = value; }
        }
        /// <summary>
        /// 选定后发生的事件
        /// </summary>
        public string OnSelectorSelected
        {
            get { return onSelectorSelected; }
            set { onSelectorSelected = value; }
        }
        /// <summary>
        /// 快捷键按下时发生的事件
        /// </summary>
        public string OnShortcutPress
        {
            get { return onShortcutPress; }
            set { onShortcutPress = value; }
        }
        /// <summary>
        /// 控件的选择器
        /// </summary>
        public Selector Selector
        {
            get { return selector; }
            // Plain assignment: page and size already stored locally are not moved onto the new
            // selector.
            set { selector = value; }
        }
    }
}
