/*
 * Defines the menu item tree. MenuItem tags add themselves to the nearest ancestor that exposes an
 * Items collection, and their own bodies fill their child collection. Items get IDs from their
 * position: a root uses GetRootID, and a child appends an underscore and its index to its parent
 * item's ID. A child collection without an explicit ID uses its owning item's ID plus _menu.
 * CustomMenuItem overrides the render steps and script registration with empty bodies, so items
 * write nothing themselves and are drawn by the menu control that owns them.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
    public sealed class MenuItemCollection : System.Collections.Generic.List<MenuItem>
    {
        private string id;
        private MenuItem parent;

        /// <summary>
        /// The fallback depends on Parent, which ScanMenuItems sets on each child collection;
        /// PopupMenu sets its top-level collection's ID explicitly.
        /// </summary>
        internal string ID
        {
            get
            {
                return String.IsNullOrEmpty(id) ? parent.ID + "_menu" : id;
            }
            set { id = value; }
        }

        internal MenuItem Parent
        {
            set { parent = value; }
        }
    }

    public class CustomMenuItem : Control
    {
        protected override void BeginRender(HtmlTextWriter writer)
        {
        }

        protected override void Render(HtmlTextWriter writer)
        {
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
        }

        public override void RegisterInitScript(HtmlTextWriter writer)
        {
        }
    }

    [ChildType(TypeName = "MenuItem")]
    public class MenuItem : CustomMenuItem, ITagWithMenuItems
    {
        private string text;
        private object param;
        private string icon;
        private string showPage;
        private string navigateUrl;
        private bool beginGroup;
        private bool enabled = true;
        private string onClick;
        private int index = -1;
        private MenuItem parentMenuItem;
        private MenuItemCollection items = new MenuItemCollection();
        private Shortcut shortcut;
        private string hint;
        private string cssClass;

        /// <summary>
        /// Searches all ancestors rather than only the direct parent, so an item nested in a
        /// MenuItem attaches to that item's Items.
        /// </summary>
        private ITagWithMenuItems GetParentTag()
        {
            ITagWithMenuItems tag =  (ITagWithMenuItems)FindAncestorWithType(typeof(ITagWithMenuItems));
            if (tag == null)
            {
                throw new ScriptTagException("This tag must be enclosed inside a ITagWithMenuItems tag");
            }
            return tag;
        }

        /// <summary>
        /// The item adds itself before its body runs, so sibling order matches tag order and
        /// precedes the order of its own children.
        /// </summary>
        public override void DoTag(HtmlTextWriter writer)
        {
            GetParentTag().Items.Add(this);
            InvokeBody(writer);
        }

        public string Hint
        {
            get { return hint; }
            set { hint = value; }
        }

        public string CssClass
        {
            get { return cssClass; }
            set { cssClass = value; }
        }
        
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public string Icon
        {
            get { return icon; }
            set { icon = value; }
        }

        public string ShowPage
        {
            get { return showPage; }
            set { showPage = value; }
        }

        public string NavigateUrl
        {
            get { return navigateUrl; }
            set { navigateUrl = value; }
        }

        public bool BeginGroup
        {
            get { return beginGroup; }
            set { beginGroup = value; }
        }

        /// <summary>
        /// An explicit ID wins. Otherwise a root takes GetRootID and a child takes its parent's ID
        /// + _ + Index, resolving recursively up the tree. ParentMenuItem is preferred, with the
        /// nearest MenuItem tag ancestor as the fallback. Example: the item at index 2 under an
        /// item with ID mb0 gets mb0_2.
        /// </summary>
        protected override string GetID()
        {
            string result = base.GetID();
            if (String.IsNullOrEmpty(result))
            {
                MenuItem parentItem = parentMenuItem ?? (MenuItem)FindAncestorWithType(typeof(MenuItem));
                if (parentItem == null)
                {
                    result = GetRootID(this);
                }
                else
                {
                    result = parentItem.ID + "_" + Index;
                }
            }
            return result;
        }

        /// <summary>
        /// Uses InternalID if it is set. Otherwise it uses the owning PopupMenu's or MenuBar's ID,
        /// or mnuRoot, followed by Index; for example, the first root under some other container
        /// gets mnuRoot0.
        /// </summary>
        internal static string GetRootID(MenuItem menuItem)
        {
            string result = menuItem.InternalID;
            if (String.IsNullOrEmpty(result))
            {
                if (menuItem.Parent is PopupMenu)
                {
                    result = ((PopupMenu)menuItem.Parent).ID;
                }
                else if (menuItem.Parent is MenuBar)
                {
                    result = ((MenuBar)menuItem.Parent).ID;
                }
                else
                {
                    result = MenuBar.cMnuRoot;
                }
                result += menuItem.Index;
            }
            return result;
        }

        #region params
        public object Param
        {
            get { return param; }
            set { param = value; }
        }

        public Shortcut Shortcut
        {
            get { return shortcut; }
            set { shortcut = value; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public string OnClick
        {
            get { return onClick; }
            set { onClick = value; }
        }
        #endregion

        #region Item
        /// <summary>
        /// Until ScanMenuItems stores an index, the position is looked up on every read in the
        /// parent item's or parent tag's collection, giving -1 if the item is not in that
        /// collection.
        /// </summary>
        internal int Index
        {
            get
            {
                if (index < 0)
                {
                    MenuItemCollection items;
                    if (parentMenuItem != null)
                    {
                        items = parentMenuItem.Items;
                    }
                    else
                    {
                        items = GetParentTag().Items;
                    }
                    return items.IndexOf(this);
                }
                else
                {
                    return index;
                }
            }
            set
            {
                index = value;
            }
        }

        internal MenuItem ParentMenuItem
        {
            get { return parentMenuItem; }
            set { parentMenuItem = value; }
        }

        public MenuItemCollection Items
        {
            get { return items; }
        }

        /// <summary>
        /// True once at least one child item was added; this decides whether a submenu is created
        /// during scanning, rendering and script output.
        /// </summary>
        public bool HasChildren
        {
            get { return Items.Count > 0; }
        }
        #endregion
    }
}
