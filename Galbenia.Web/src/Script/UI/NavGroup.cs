/*
 * Renders one collapsible group of a navigation bar: a header with a caption and an expand icon,
 * and a body div that holds the group's items. At tag time the group requires Text and appends
 * itself to the nearest ITagWithNavGroups ancestor. That position then gives the group its Index
 * and its default ID. Client registration uses the group ID for both arguments and sends only
 * groupName. CustomNavGroup is the same group but accepts any control as a child.
 */
using System;
using System.Web;
using Galbenia.Web.Html;
using Galbenia.Language;

namespace Galbenia.Web.Script.UI
{
    [ChildType(typeof(NavBarItem), TypeName = "NavBarItem")]
    public class NavGroup : ScriptControl, ITagWithNavItems
    {
        private HAlign align = HAlign.Center;
        private string text;
        private bool expanded = true;
        private NavItemCollection items = new NavItemCollection();
        private string groupName;

        private ITagWithNavGroups GetParentTag()
        {
            ITagWithNavGroups result = (ITagWithNavGroups)FindAncestorWithType(typeof(ITagWithNavGroups));
            if (result == null)
            {
                throw new ScriptTagException("This tag must be enclosed inside a ITagWithNavItems tag");
            }
            return result;
        }

        public override void DoTag(HtmlTextWriter writer)
        {
            // Only null fails; an empty Text is accepted.
            if (text == null)
            {
                throw new MissingAttributeException("Text");
            }
            // The group is added before base.DoTag runs, so from then on Index, and the default ID
            // built from it, can find this group in the parent's list.
            GetParentTag().Items.Add(this);
            base.DoTag(writer);
        }

        protected override string GetScriptTypeName()
        {
            return "NavBarGroup";
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.WriteBeginDiv();
            writer.WriteIdAttribute(ClientID);
            RenderNavGroupHeader(writer);
            RenderNavGroupContent(writer);
            writer.WriteEndTag();
        }

        private void RenderNavGroupHeader(HtmlTextWriter writer)
        {
            writer.WriteBeginDiv();
            writer.WriteClassAttribute("NBGroupHeader");
            {
                // Icon is joined as an extra CSS class on the caption div, so it names a class
                // rather than an image path.
                string cssClass = Galbenia.Web.Html.HtmlUtils.JoinCssClass("NBCaptionText", Icon);
                writer.WriteBeginDiv();
                writer.WriteClassAttribute(cssClass);
                writer.WriteText(text);
                writer.WriteEndTag();
            }
            {
                string cssClass = expanded ? "NBIcon iconfont expand" : "NBIcon iconfont";
                writer.WriteBeginDiv();
                writer.WriteClassAttribute(cssClass);
                writer.WriteEndTag();
            }
            writer.WriteEndTag();
        }

        private void RenderNavGroupContent(HtmlTextWriter writer)
        {
            writer.WriteBeginDiv(); //div
            writer.WriteClassAttribute("NBGroupBody");
            writer.WriteBeginDiv();
            writer.WriteClassAttribute("NBGroupContent");
            // An expanded group's content gets an inline height:auto; a collapsed group's content
            // keeps the height set by its stylesheet.
            if (expanded)
            {
                writer.WriteStyleAttribute("height:auto");
            }

            InvokeBody(writer);
            writer.WriteEndTag();
            writer.WriteEndTag();
        }

        /// <summary>
        /// Sends groupName only and does not call the base method.
        /// </summary>
        protected override void InitScript()
        {
            AddScriptProperty("groupName", groupName);
        }

        public override void RegisterInitScript(HtmlTextWriter writer)
        {
            string id = ID;
            RegisterInitScript(id, id);
        }

        /// <summary>
        /// Example: with no ID given, the third group of a NavBar with ID nav gets nav_group2. The
        /// direct parent is cast to NavBar for this.
        /// </summary>
        protected override string GetID()
        {
            string result = InternalID;
            if (string.IsNullOrEmpty(result))
            {
                result = ((NavBar)parent).ID + "_group" + Index;
            }
            return result;
        }

        public string Icon { get; set; }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public NavItemCollection Items
        {
            get { return items; }
        }

        /// <summary>
        /// Looked up on every read; it is -1 if the group is not in its parent's list.
        /// </summary>
        internal int Index
        {
            get
            {
                return GetParentTag().Items.IndexOf(this);
            }
        }


        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; }
        }

        public string GroupName
        {
            get { return groupName; }
            set { groupName = value; }
        }

        public HAlign Align
        {
            get { return align; }
            set { align = value; }
        }
    }

    [ChildType(TypeName = "Control")]
    public class CustomNavGroup : NavGroup
    {
    }
}
