/*
 * Settings for a selector popup used by SelectorEdit and SelectorColumn: its page, default display
 * field, size and script type. When a selector is attached, those controls route their page and
 * size properties to it, give it the page through SetPage, and call InitScript before reading
 * ScriptTypeFullName. InitScript is empty here and serves as a hook for subclasses.
 */
namespace Galbenia.Web.Script.UI
{
    /// <summary>
    /// 选择器的信息
    /// </summary>
    public class Selector
    {
        private PageTag page;
        private string selectorPage;
        private string defaultDisplayField;
        private int selectorWidth;
        private int selectorHeight;
        private string scriptNamespace;
        private string scriptTypeName;
        
        /// <summary>
        /// 选择器的页面
        /// </summary>
        public string SelectorPage
        {
            get { return selectorPage; }
            set { selectorPage = value; }
        }
        /// <summary>
        /// 默认的显示字段
        /// </summary>
        public string DefaultDisplayField
        {
            get { return defaultDisplayField; }
            set { defaultDisplayField = value; }
        }
        /// <summary>
        /// 选择器页面的宽度
        /// </summary>
        public int SelectorWidth
        {
            get { return selectorWidth; }
            set { selectorWidth = value; }
        }
        /// <summary>
        /// 选择器页面的高度
        /// </summary>
        public int SelectorHeight
        {
            get { return selectorHeight; }
            set { selectorHeight = value; }
        }
        /// <summary>
        /// 选择器脚本类型的全名
        /// </summary>
        public string ScriptTypeFullName
        {
            // Built from the namespace and type name by ScriptControl on every read, so changing
            // either part changes the result.
            get { return ScriptControl.GetScriptTypeFullName(ScriptNamespace, ScriptTypeName); }
        }

        /// <summary>
        /// 选择器的名字空间
        /// </summary>
        public string ScriptNamespace
        {
            get { return scriptNamespace; }
            set { scriptNamespace = value; }
        }
        /// <summary>
        /// 选择器类型名称
        /// </summary>
        public string ScriptTypeName
        {
            get { return scriptTypeName; }
            set { scriptTypeName = value; }
        }
        /// <summary>
        /// 初始化选择器
        /// </summary>
        public virtual void InitScript()
        {

        }
        /// <summary>
        /// Null until an owning control calls SetPage during its InitScript.
        /// </summary>
        public PageTag Page
        {
            get { return page; }
        }

        /// <summary>
        /// Internal, so only controls in this assembly can assign the page.
        /// </summary>
        internal void SetPage(PageTag page)
        {
            this.page = page;
        }
    }
}
