/*
 * Renders a menu bar made of a row of root items, an optional trailing text or embedded
 * ControlItem, and the drop-down menus for nested items. The body runs during EndRender so that
 * child MenuItem tags fill items, and only then does ScanMenuItems collect the submenus into
 * menuList. With LazyLoad on, which is the default, submenus are not written as HTML; InitScript
 * instead packs each one and its items into a menus script property. InitScript reads menuList, so
 * that property holds entries only if InitScript runs after the scan. With LazyLoad off, each
 * submenu is rendered after the bar and registered through RegisterMenuListScript.
 */
using System;
using System.Collections;
using Galbenia.Collections;
using Galbenia.Language;
using System.Web.UI;
using Galbenia.Web.Common;

namespace Galbenia.Web.Script.UI
{
    [ChildType(typeof(CustomMenuItem), typeof(ControlItem), TypeName = "MenuItem")]
    public class MenuBar : CustomMenu
    {
        private const string cMenuBar = "MenuBar";
        /// <summary>
        /// Prefix used by MenuItem.GetRootID for a root item whose parent is neither a PopupMenu
        /// nor a MenuBar.
        /// </summary>
        internal const string cMnuRoot = "mnuRoot";

        private string text;
        private string logo;
        private string bgImage;
        private string rootTextColor;
        private string _menuCssClass;
        private ControlItem controlItem;
        private bool _mouseHoverShow = false;
        private LayoutMode layoutMode = LayoutMode.Normal;
        private LayoutDirection layoutDirection = LayoutDirection.Horz;
        private LayoutDirection groupDirection = LayoutDirection.Vert;
       
        private int delay;
        private bool lazyLoad = true;
        
        /// <summary>
        /// Tree and TreeOnly override direction: both give the vertical tree classes whatever
        /// layoutDirection is set to.
        /// </summary>
        protected override string GetCssClass()
        {
            if (layoutMode == LayoutMode.Tree || layoutMode == LayoutMode.TreeOnly)
            {
                return "MenuBar vert TreeBar";
            }
            return layoutDirection != LayoutDirection.Horz ? "MenuBar vert" : cMenuBar;
        }

        protected override string GetScriptTypeName()
        {
            return cMenuBar;
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginDiv();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            InvokeBody(writer);

            // Must follow InvokeBody, because child tags add themselves to items while the body
            // runs, and the scan needs the complete list to set indexes and fill menuList.
            ScanMenuItems(null, items);

            writer.WriteBeginDiv();
            writer.WriteClassAttribute("MenuBarHandle");
            writer.WriteEndTag();

            writer.WriteBeginDiv();
            writer.WriteClassAttribute("MenuRoots");
            // RenderMenuRoot also assigns each root its ID, and the submenu and child item IDs are
            // built from that ID.
            foreach (MenuItem item in items)
            {
                RenderMenuRoot(writer, item);
            }
            writer.WriteEndTag();


            bool hasText = !String.IsNullOrEmpty(text);
            bool hasControlItem = controlItem != null;

            // Text and a ControlItem share the MenuRootSpacer slot, so only one of them may be
            // set; setting both throws ScriptException.
            if (hasText && hasControlItem)
            {
                throw new ScriptException("Text 和 ControlItem 不能同时使用");
            }

            writer.WriteBeginDiv();
            writer.WriteClassAttribute("MenuRootSpacer");
            if (hasText)
            {
                // A non-empty Text is followed by a non-breaking space inside the spacer.
                writer.WriteText(text + "&nbsp;");
            }
            if (hasControlItem)
            {
                controlItem.InvokeBody(writer);
            }
            writer.WriteEndTag();   // MenuRootSpacer

            // Closes the div opened in BeginRender; in non-lazy mode the submenus are written
            // after it, outside the bar.
            writer.WriteEndTag();   // MenuBar

            if (!lazyLoad)
            {
                foreach (MenuItemCollection itemsList in menuList)
                {
                    RenderMenu(writer, itemsList);
                }
            }

        }

        protected override void InitScript()
        {
            base.InitScript();
            // Each default passed here matches the field's initial value.
            AddScriptProperty("groupDirection", groupDirection, LayoutDirection.Vert);
            AddScriptProperty("layoutDirection", layoutDirection, LayoutDirection.Horz);
            AddScriptProperty("layoutMode", layoutMode, LayoutMode.Normal);
            AddScriptProperty("mouseHoverShow", _mouseHoverShow, false);
            AddScriptProperty("menuCssClass", _menuCssClass);
            AddScriptProperty("delay", delay);

            // Each submenu becomes a hash of the menu's create params plus its id and an items
            // list from GetMenuItems. This takes the place of the HTML and per-item registration
            // used when lazyLoad is off.
            if (lazyLoad)
            {
                IList menusList = new ArrayList();

                foreach (MenuItemCollection menu in menuList)
                {
                    MenuScript menuScript = GetMenuScript(menu, false, null);
                    IHashObject menuHashObj = menuScript.GetCreateParams();
                    menuHashObj["id"] = menuScript.ID;
                    menuHashObj["items"] = GetMenuItems(menu);
                    menusList.Add(menuHashObj);
                }
                AddScriptProperty("menus", menusList);
            }
        }

        public bool LazyLoad
        {
            get { return lazyLoad; }
            set { lazyLoad = value; }
        }

        /// <summary>
        /// Builds one hash per item from its script create params and id, plus renderProps holding
        /// only values that differ from the rendering defaults. Example: a disabled, visible item
        /// with icon save and no shortcut gets renderProps {disabled: true, icon: save}.
        /// </summary>
        private object GetMenuItems(MenuItemCollection items)
        {
            IList result = new ArrayList();
            foreach (MenuItem item in items)
            {
                MenuItemScript itemScript = GetMenuItemScript(item);
                IHashObject itemHashObj = itemScript.GetCreateParams();
                itemHashObj["id"] = itemScript.ID;
                IHashObject renderProps = new HashObject();
                
                AddRenderProp(renderProps, "beginGroup", item.BeginGroup, false);
                AddRenderProp(renderProps, "hidden", !item.Visible, false);
                AddRenderProp(renderProps, "disabled", !item.Enabled, false);
                AddRenderProp(renderProps, "icon", item.Icon);
                
                if (item.Shortcut != Shortcut.None)
                {
                    renderProps["shortcut"] = InternalUtils.ShortcutToString(item.Shortcut);
                }

                itemHashObj["renderProps"] = renderProps;

                result.Add(itemHashObj);
            }
            return result;
        }

        /// <summary>
        /// Adds the flag only when it differs from defaultValue, so flags left at their defaults
        /// are absent from renderProps.
        /// </summary>
        private static void AddRenderProp(IHashObject props, string name, bool value, bool defaultValue)
        {
            if (value != defaultValue)
            {
                props[name] = value;
            }
        }

        /// <summary>
        /// Null or empty strings are left out of renderProps.
        /// </summary>
        private static void AddRenderProp(IHashObject props, string name, string value)
        {
            if (!String.IsNullOrEmpty(value))
            {
                props[name] = value;
            }
        }

        /// <summary>
        /// Root items are always registered as MenuRoot scripts. Menu and item scripts are added
        /// only in non-lazy mode, because in lazy mode they are carried in the menus property
        /// instead.
        /// </summary>
        public override void RegisterInitScript(HtmlTextWriter writer)
        {
            base.RegisterInitScript(writer);

            foreach (MenuItem rootItem in items)
            {
                MenuRootScript rootScript = CreateControl<MenuRootScript>();
                rootScript.CopyPropsFrom(rootItem);
                if (rootItem.HasChildren)
                {
                    rootScript.Menu = rootItem.Items.ID;
                }
                rootScript.RegisterInitScript(writer);
            }

            if (!lazyLoad)
            {
                RegisterMenuListScript(writer);
            }
        }

        /// <summary>
        /// Overwrites the item's ID with GetRootID before writing it, so the submenu ID (ID +
        /// _menu) and the child item IDs (ID + _ + index) derive from it. Example: the second root
        /// of a MenuBar with ID mb and no explicit ID gets mb1, its submenu gets mb1_menu, and that
        /// submenu's first item gets mb1_0.
        /// </summary>
        private void RenderMenuRoot(HtmlTextWriter writer, MenuItem menuItem)
        {
            string cssClass = menuItem.HasChildren ? "MenuRoot aicon-children" : "MenuRoot";
            cssClass = Html.HtmlUtils.JoinCssClass(cssClass, menuItem.CssClass);

            writer.WriteBeginDiv();
            writer.WriteClassAttribute(cssClass);
            string id = MenuItem.GetRootID(menuItem);
            menuItem.ID = id;
            writer.WriteIdAttribute(GetClientID(id));
            writer.WriteVisibleAttribute(menuItem.Visible);
            writer.WriteTitleAttribute(menuItem.Hint);

            string cssClass2 = "MenuRootImage";
            bool isIconfont = InternalUtils.IsIconfont(menuItem.Icon);

            if (isIconfont)
            {
                cssClass2 = Html.HtmlUtils.JoinCssClass(cssClass2, menuItem.Icon);
            }

            writer.WriteBeginDiv();
            writer.WriteClassAttribute(cssClass2);

            if (!isIconfont && !String.IsNullOrEmpty(menuItem.Icon))
            {
                writer.WriteBeginImg();
                writer.WriteSrcAttribute(Page.GetWebResourceUrl(menuItem.Icon));
                writer.WriteEndTag();
            }

            writer.WriteEndTag();   // MenuRootImage

            writer.WriteBeginDiv();
            writer.WriteClassAttribute("MenuRootCaption");
            // With a LangID set, the caption comes from AppLanguage.GetText, which is passed both
            // the LangID and Text.
            string text = String.IsNullOrEmpty(menuItem.LangID)
                ? menuItem.Text : AppLanguage.GetText(menuItem.LangID, menuItem.Text);
            writer.WriteText(text);
            writer.WriteEndTag();   // MenuRootCaption

            writer.WriteEndTag();   // MenuRoot

        }

        public string MenuCssClass
        {
            get { return _menuCssClass; }
            set { _menuCssClass = value; }
        }

        public bool MouseHoverShow
        {
            get { return _mouseHoverShow; }
            set { _mouseHoverShow = value; }
        }
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public LayoutDirection GroupDirection
        {
            get { return groupDirection; }
            set { groupDirection = value; }
        }

        
        public LayoutDirection LayoutDirection
        {
            get { return layoutDirection; }
            set { layoutDirection = value; }
        }

        public int Height
        {
            get { return this.Style.Height; }
            set { this.Style.Height = value; }
        }

        public string Logo
        {
            get { return logo; }
            set { logo = value; }
        }

        public string BgImage
        {
            get { return bgImage; }
            set { bgImage = value; }
        }

        public int Delay
        {
            get { return delay; }
            set { delay = value; }
        }

        public string RootTextColor
        {
            get { return rootTextColor; }
            set { rootTextColor = value; }
        }

        /// <summary>
        /// Set by ControlItem.DoTag; a second assignment throws ScriptException, so a bar holds at
        /// most one ControlItem.
        /// </summary>
        internal ControlItem ControlItem
        {
            get { return controlItem; }
            set
            {
                if (controlItem != null)
                {
                    throw new ScriptException("目前只支持一个 ControlItem 标签");
                }
                controlItem = value;
            }
        }

        public LayoutMode LayoutMode
        {
            get { return layoutMode; }
            set { layoutMode = value; }
        }
    }
}
