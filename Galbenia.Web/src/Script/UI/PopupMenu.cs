/*
 * Renders a popup menu and all of its submenus as HTML at tag time. It then registers the menu as
 * a popup Menu script, together with its items and submenus.
 */
using System;
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
    [ChildType(TypeName = "MenuItem")]
    public class PopupMenu : CustomMenu
    {
        private string onPopup;

        public PopupMenu()
        {
            SupportsLayout = false;
        }

        public override void DoTag(HtmlTextWriter writer)
        {
            if (String.IsNullOrEmpty(ID))
            {
                throw new MissingAttributeException("ID");
            }

            // The body runs first so that the child items exist before the collection is given
            // this popup's ID and scanned.
            InvokeBody(writer);

            items.ID = ID;

            ScanMenuItems(null, items);
            RenderMenu(writer, items);

            foreach (MenuItemCollection itemsList in menuList)
            {
                RenderMenu(writer, itemsList);
            }

            Page.RegisterGalbeniaScriptResourceInclude(ControlsExJs);
            // The top-level menu is registered as a popup with the OnPopup handler, while its
            // submenus are registered as non-popup menus by RegisterMenuListScript.
            RegisterMenuScript(writer, items, true, onPopup);
            RegisterMenuItemScript(writer, items);
            RegisterMenuListScript(writer);
        }

        public string OnPopup
        {
            get { return onPopup; }
            set { onPopup = value; }
        }
    }
}
