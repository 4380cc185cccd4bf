/*
 * Defines the script controls that carry menu data to the client: one for a root item on the bar,
 * one for a menu, and one for an item inside a menu. The menu controls create them, copy values
 * in, and then either register them or read their create params. Registration passes the control
 * ID as both arguments of RegisterInitScript.
 */
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
    class MenuScriptBase : ScriptControl
    {
        /// <summary>
        /// Empty and without a base call, so only the properties added by subclasses are sent.
        /// </summary>
        protected override void InitScript()
        {
        }

        public override void RegisterInitScript(HtmlTextWriter writer)
        {
            string id = ID;
            RegisterInitScript(id, id);
        }
    }

    class MenuItemBaseScript : MenuScriptBase
    {
        private string hint;
        private string text;
        private object param;
        private string showPage;
        private string navigateUrl;
        private string onClick;
        /// <summary>
        /// MenuItemScript sends this value as cssClass; MenuRootScript copies it but does not add
        /// it.
        /// </summary>
        public string CssClass;
        private bool enabled;

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("hint", hint);
            AddScriptProperty("text", text);
            AddScriptProperty("param", param);
            AddScriptProperty("langId", LangID);
            AddScriptProperty("showPage", showPage);
            AddScriptProperty("navigateUrl", navigateUrl);
            // Sent only for a disabled item, because true is the default.
            AddScriptProperty("enabled", enabled, true);
            AddScriptEvent("click", onClick);
        }

        /// <summary>
        /// Reads the item's ID through its getter, so an item without an explicit ID contributes
        /// its position-derived ID.
        /// </summary>
        internal void CopyPropsFrom(MenuItem menuItem)
        {
            CssClass = menuItem.CssClass;
            Root = menuItem.Root;
            ID = menuItem.ID;
            LangID = menuItem.LangID;
            hint = menuItem.Hint;
            text = menuItem.Text;
            param = menuItem.Param;
            navigateUrl = menuItem.NavigateUrl;
            showPage = menuItem.ShowPage;
            onClick = menuItem.OnClick;
            enabled = menuItem.Enabled;
        }
    }

    class MenuRootScript : MenuItemBaseScript
    {
        private string menu;

        protected override string GetScriptTypeName()
        {
            return "MenuRoot";
        }

        protected override void InitScript()
        {
            base.InitScript();
            // Names the ID of the root's submenu collection; it stays unset for roots without
            // children.
            AddScriptProperty("menu", menu);
        }

        internal string Menu
        {
            set { menu = value; }
        }
    }

    class MenuScript : MenuScriptBase
    {
        private bool isPopup;
        private string onPopup;

        protected override string GetScriptTypeName()
        {
            return "Menu";
        }
        
        protected override void InitScript()
        {
            base.InitScript();
            // Sent only when the menu is a popup, because false is the default.
            AddScriptProperty("isPopup", isPopup, false);
            AddScriptEvent("popup", onPopup);
        }

        public bool IsPopup
        {
            set { isPopup = value; }
        }

        public string OnPopup
        {
            set { onPopup = value; }
        }
    }

    class MenuItemScript : MenuItemBaseScript
    {
        private string subMenu;
        private Shortcut shortcut;

        protected override string GetScriptTypeName()
        {
            return "MenuItem";
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("subMenu", subMenu);
            AddScriptProperty("cssClass", CssClass);
            // Sent only when a shortcut is set, because None is the default.
            AddScriptProperty("shortcut", shortcut, Shortcut.None);
        }

        internal string SubMenu
        {
            set { subMenu = value; }
        }

        internal Shortcut Shortcut
        {
            set { shortcut = value; }
        }
    }
}
