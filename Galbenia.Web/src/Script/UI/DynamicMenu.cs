/*
 * Expands a MenuNode tree into MenuItem controls at tag time and attaches them to the enclosing
 * MenuBar or MenuItem. The root node produces no item of its own. Each of its descendants becomes
 * a MenuItem copied field by field, nested under the item made for its parent node.
 */
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
    public class DynamicMenu : CustomMenuItem
    {
        private MenuNode dataSource;

        public MenuNode DataSource
        {
            get { return dataSource; }
            set { dataSource = value; }
        }

        public override void DoTag(HtmlTextWriter writer)
        {
            if (dataSource == null)
            {
                throw new MissingAttributeException("DataSource");
            }

            // Only the direct parent is checked here, whereas MenuItem searches all of its
            // ancestors.
            if (parent == null || !(parent is ITagWithMenuItems))
            {
                throw new ScriptTagException("请把 DynamicMenu 标签放到 MenuBar 或 MenuItem 标签内");
            }

            ITagWithMenuItems tag = (ITagWithMenuItems)parent;

            AddNode(dataSource, tag, false);
        }

        /// <summary>
        /// addItem is false only for the root call, so the data source's own Text and other fields
        /// are ignored. Example: a root with children X and Y, where X has child Z, adds X and Y to
        /// the parent tag and adds Z to X's Items.
        /// </summary>
        private void AddNode(MenuNode node, ITagWithMenuItems parent, bool addItem)
        {
            ITagWithMenuItems newParent = parent;

            if (addItem)
            {
                MenuItem newItem = CreateControl<MenuItem>() as MenuItem;
                newItem.Text = node.Text;
                newItem.Param = node.Param;
                newItem.Icon = node.Icon;
                newItem.ShowPage = node.ShowPage;
                newItem.NavigateUrl = node.NavigateUrl;
                newItem.BeginGroup = node.BeginGroup;
                newItem.OnClick = node.OnClick;
                newItem.Shortcut = node.Shortcut;
                newItem.Enabled = node.Enabled;
                newItem.CssClass = node.CssClass;
                parent.Items.Add(newItem);
                newParent = newItem;
            }

            foreach (MenuNode childNode in node.ChildNodes)
            {
                AddNode(childNode, newParent, true);
            }

        }
    }
}
