/*
 * Provides the shared rendering and script registration for menu controls built from trees of
 * MenuItemCollection. ScanMenuItems walks the item tree once. It stamps each item's parent and
 * index, and it collects every non-empty child collection into menuList, which RenderMenu and
 * RegisterMenuListScript then iterate. Each menu is rendered as a div holding one row per item
 * between empty thead and tfoot divs. Client behavior comes from MenuScript and MenuItemScript
 * controls created per menu and per item, and these take their IDs from the collections and items.
 * ScanMenuItems must run before menuList is read.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using Galbenia.Web.Common;

namespace Galbenia.Web.Script.UI
{
    public class CustomMenu : WebControlEx, ITagWithMenuItems
    {
        /// <summary>
        /// Top-level items of this menu, filled as nested MenuItem tags add themselves through the
        /// Items property.
        /// </summary>
        protected MenuItemCollection items = new MenuItemCollection();
        /// <summary>
        /// Every submenu collection found by ScanMenuItems, in depth-first pre-order; the top-level
        /// items collection is not included, and ScanMenuItems only ever appends to it.
        /// </summary>
        protected List<MenuItemCollection> menuList = new List<MenuItemCollection>();

        protected override void InitScript()
        {
            base.InitScript();
        }

        public MenuItemCollection Items
        {
            get { return items; }
        }

        /// <summary>
        /// Writes one menu container whose id is the client form of the collection's ID, with this
        /// control's CssClass joined after the fixed NormalMenu Menu classes; items follow in
        /// collection order.
        /// </summary>
        protected void RenderMenu(HtmlTextWriter writer, MenuItemCollection menu)
        {
            writer.WriteBeginDiv();
            writer.WriteClassAttribute(Html.HtmlUtils.JoinCssClass("NormalMenu Menu", CssClass));
            writer.WriteIdAttribute(GetClientID(menu.ID));

            RenderMenuHeadFoot(writer, "thead");
            foreach (MenuItem item in menu)
            {
                RenderMenuItem(writer, item);
            }
            RenderMenuHeadFoot(writer, "tfoot");

            writer.WriteEndTag();
        }

        private static void RenderMenuHeadFoot(HtmlTextWriter writer, string className)
        {
            writer.WriteBeginDiv();
            writer.WriteClassAttribute(className);
            writer.WriteEndTag();
        }

        /// <summary>
        /// A BeginGroup item is preceded by its own separator div that copies the item's
        /// visibility, so hiding the item hides its separator too.
        /// </summary>
        private void RenderMenuItem(HtmlTextWriter writer, MenuItem menuItem)
        {
            if (menuItem.BeginGroup)
            {
                writer.WriteBeginDiv();
                writer.WriteVisibleAttribute(menuItem.Visible);
                writer.WriteClassAttribute("MenuSeperator");
                writer.WriteEndTag();
            }

            string cssClass = menuItem.Enabled ? "MenuItem" : "MenuItem disabled";
            cssClass = Html.HtmlUtils.JoinCssClass(cssClass, menuItem.CssClass);

            writer.WriteBeginDiv();
            writer.WriteClassAttribute(cssClass);
            writer.WriteIdAttribute(GetClientID(menuItem.ID));
            writer.WriteVisibleAttribute(menuItem.Visible);
            writer.WriteEnabledAttribute(menuItem.Enabled);

            writer.WriteBeginSpan();
            writer.WriteClassAttribute("MenuSpacerLeft");
            writer.WriteEndTag();

            // Icon is either an icon-font class, which is appended to the MenuImage span's
            // classes, or a resource path, which is written as an img inside that span; an empty
            // Icon leaves the span empty.
            string cssClass2 = "MenuImage";
            bool isIconfont = InternalUtils.IsIconfont(menuItem.Icon);

            if (isIconfont)
            {
                cssClass2 = Html.HtmlUtils.JoinCssClass(cssClass2, menuItem.Icon);
            }

            writer.WriteBeginSpan();
            writer.WriteClassAttribute(cssClass2);
            if (!isIconfont && !String.IsNullOrEmpty(menuItem.Icon))
            {
                writer.WriteBeginImg();
                writer.WriteSrcAttribute(Page.GetWebResourceUrl(menuItem.Icon));
                writer.WriteEndTag();
            }
            writer.WriteEndTag();

            writer.WriteBeginSpan();
            writer.WriteClassAttribute("MenuCaption");
            writer.WriteText(menuItem.Text);
            writer.WriteEndInlineTag();

            writer.WriteBeginSpan();
            // The trailing span shows the submenu arrow when the item has children, otherwise the
            // shortcut text, otherwise a non-breaking space; children take precedence, so an item
            // with both shows no shortcut here.
            bool hasChildren = menuItem.HasChildren;
            bool hasShortcut = menuItem.Shortcut != Shortcut.None;
            writer.WriteClassAttribute(hasChildren ? "MenuMore aicon-children" : hasShortcut ? "MenuShortcut" : "MenuNoMore");
            writer.WriteText(hasChildren ? "" : hasShortcut ? InternalUtils.ShortcutToString(menuItem.Shortcut) : "&nbsp;");
            writer.WriteEndInlineTag();

            writer.WriteBeginSpan();
            writer.WriteClassAttribute("MenuSpacerRight");
            writer.WriteEndInlineTag();

            writer.WriteEndTag();
        }

        /// <summary>
        /// Recursively sets ParentMenuItem and Index on every item and links each child collection
        /// to its owner, so MenuItemCollection.ID can fall back to the owner's ID plus _menu.
        /// Example: items [File, Edit], where File holds [New, Open] and New holds [Doc], yields
        /// menuList = [File.Items, New.Items] and Open.Index = 1.
        /// </summary>
        protected void ScanMenuItems(MenuItem parent, MenuItemCollection items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                MenuItem item = items[i];
                item.ParentMenuItem = parent;
                item.Index = i;
                if (item.HasChildren)
                {
                    MenuItemCollection items2 = item.Items;
                    items2.Parent = item;
                    menuList.Add(items2);
                    ScanMenuItems(item, items2);
                }
            }
        }

        protected void RegisterMenuItemScript(HtmlTextWriter writer, MenuItemCollection items)
        {
            foreach (MenuItem item in items)
            {
                GetMenuItemScript(item).RegisterInitScript(writer);
            }
        }

        /// <summary>
        /// Builds a script copy of one item; SubMenu names the child collection's ID only when the
        /// item has children, which is how the client item is tied to its submenu.
        /// </summary>
        internal MenuItemScript GetMenuItemScript(MenuItem menuItem)
        {
            MenuItemScript itemScript = CreateControl<MenuItemScript>();
            itemScript.CopyPropsFrom(menuItem);
            if (menuItem.HasChildren)
            {
                itemScript.SubMenu = menuItem.Items.ID;
            }
            itemScript.Shortcut = menuItem.Shortcut;
            return itemScript;
        }

        protected void RegisterMenuScript(
            HtmlTextWriter writer, 
            MenuItemCollection menu, 
            bool isPopup, 
            string onPopup)
        {
            GetMenuScript(menu, isPopup, onPopup).RegisterInitScript(writer);
        }
        
        /// <summary>
        /// Only the collection's ID is copied; the menu's items are registered separately through
        /// RegisterMenuItemScript.
        /// </summary>
        internal MenuScript GetMenuScript(MenuItemCollection menu, bool isPopup, string onPopup)
        {
            MenuScript menuScript = CreateControl<MenuScript>();
            menuScript.ID = menu.ID;
            menuScript.IsPopup = isPopup;
            menuScript.OnPopup = onPopup;
            return menuScript;
        }

        /// <summary>
        /// All submenus are registered before any of their items, so in the written script every
        /// menu registration comes ahead of all item registrations that point at it.
        /// </summary>
        protected void RegisterMenuListScript(HtmlTextWriter writer)
        {
            foreach (MenuItemCollection menu in menuList)
            {
                RegisterMenuScript(writer, menu, false, null);
            }

            foreach (MenuItemCollection menu in menuList)
            {
                RegisterMenuItemScript(writer, menu);
            }
        }
    }
}
