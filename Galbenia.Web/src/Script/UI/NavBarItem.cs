/*
 * Describes one clickable entry of a navigation bar, drawn either as a small row with icon and
 * text or as a large centered icon above text. When its tag runs, an item first requires Text. It
 * then appends itself to the Items of the nearest ancestor that implements ITagWithNavItems and
 * carries on with normal tag processing. The item's ID depends on that position: it is the
 * enclosing NavGroup's ID plus the item's index in the items list, so DoTag must run before the ID
 * is asked for.
 */
using System;
using Galbenia.Language;
using Galbenia.Web.Utils;

namespace Galbenia.Web.Script.UI
{
    public abstract class NavBarItem : ScriptControl
    {
        private object param;
        private string text;
        private string icon;
        private string showPage;
        private string navigateUrl;
        private string onClick;
        private NavGroup parentNavGroup;

        protected abstract void RenderNavItem(HtmlTextWriter writer);

        private ITagWithNavItems GetParentTag()
        {
            // Throws instead of returning null, so callers never need to check the result.
            ITagWithNavItems result = (ITagWithNavItems)FindAncestorWithType(typeof(ITagWithNavItems));
            if (result == null)
            {
                throw new ScriptTagException("This tag must be enclosed inside a ITagWithNavItems tag");
            }
            return result;
        }

        public override void DoTag(HtmlTextWriter writer)
        {
            if (text == null)
            {
                throw new MissingAttributeException("Text");
            }
            // Adding the item before base.DoTag gives it the index that GetID and Index rely on.
            GetParentTag().Items.Add(this);
            base.DoTag(writer);
        }

        protected override string GetScriptTypeName()
        {
            return "NavBarItem";
        }

        protected override void Render(HtmlTextWriter writer)
        {
            RenderNavItem(writer);
        }

        protected override void InitScript()
        {
            AddScriptProperty("showPage", showPage);
            AddScriptProperty("navigateUrl", navigateUrl);
            AddScriptProperty("param", param);

            AddScriptEvent("click", onClick);
        }

        public override void RegisterInitScript(HtmlTextWriter writer)
        {
            string id = ID;
            // The item's ID is passed as both arguments of the base overload.
            RegisterInitScript(id, id);
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public object Param
        {
            get { return param; }
            set { param = value; }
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

        protected override string GetID()
        {
            // The base result is discarded, and only the group-based ID below is returned.
            base.GetID();

            if (parentNavGroup == null)
            {
                // The NavGroup ancestor is looked up once and kept for later calls.
                parentNavGroup = (NavGroup)FindAncestorWithType(typeof(NavGroup));
            }

            // Index is zero-based. For example, the third item in a NavGroup with ID nav1 gets
            // nav1_item2.
            return parentNavGroup.ID + "_item" + Index;
        }

        public string OnClick
        {
            get { return onClick; }
            set { onClick = value; }
        }

        internal int Index
        {
            get
            {
                // Once the NavGroup is known, its Items list is used, and before that the
                // ITagWithNavItems ancestor's list. IndexOf returns -1 for an item that has not
                // been added yet.
                return (parentNavGroup != null ? parentNavGroup.Items : GetParentTag().Items).IndexOf(this);
            }
        }
    }

    public class SmallNavItem : NavBarItem
    {
        protected override void RenderNavItem(HtmlTextWriter writer)
        {
            writer.WriteBeginTr();
            // The row carries the item's ClientID so that client script can find it.
            writer.WriteIdAttribute(ClientID);
            writer.WriteBeginTd();
            writer.WriteWidthAttribute("100%");
            writer.WriteClassAttribute("SmallNavItem");

            writer.WriteBeginImg();
            writer.WriteClassAttribute("SmallNavItemIcon");
            writer.WriteAlignAttribute("absmiddle");
            writer.WriteSrcAttribute(Page.GetWebResourceUrl(Icon));
            // The image is closed inline, and the caption text follows in the same cell.
            writer.WriteEndInlineTag(false);

            writer.WriteText(Text);

            writer.WriteEndInlineTag();
            writer.WriteEndTag();
        }
    }

    public class LargeNavItem : NavBarItem
    {
        protected override void RenderNavItem(HtmlTextWriter writer)
        {
            writer.WriteBeginTr();
            writer.WriteIdAttribute(ClientID);
            writer.WriteBeginTd();
            writer.WriteWidthAttribute("100%");
            writer.WriteAlignAttribute("center");
            writer.WriteClassAttribute("LargeNavItem");
            writer.WriteBeginImg();
            writer.WriteClassAttribute("LargeNavItemIcon");
            writer.WriteAlignAttribute("absmiddle");
            writer.WriteSrcAttribute(Page.GetWebResourceUrl(Icon));
            writer.WriteEndInlineTag(false);
            // The line break puts the caption under the icon, whereas SmallNavItem keeps both on
            // one line.
            writer.WriteInlineBr();
            writer.WriteText(Text);

            writer.WriteEndInlineTag();
            writer.WriteEndTag();
        }
    }
}
