/*
 * Renders a NavBar div with the tag body written inside it. The NavGroup tags nested in the bar
 * are collected in the Items list, which NavGroup.DoTag appends to.
 */
using Galbenia.Collections;
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
    [ChildType(typeof(NavGroup), TypeName = "NavGroup")]
    public class NavBar : WebControlEx, ITagWithNavGroups
    {
        private NavGroupCollection items = new NavGroupCollection();

        private const string cNavBar = "NavBar";

        protected override string GetCssClass()
        {
            return cNavBar;
        }

        protected override string GetScriptTypeName()
        {
            return cNavBar;
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginDiv();
        }

        /// <summary>
        /// The body runs after the base end step and before the closing tag, so the groups render
        /// inside the NavBar div.
        /// </summary>
        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            InvokeBody(writer);
            writer.WriteEndTag();
        }

        protected override void InitScript()
        {
            base.InitScript();
        }

        public int Width
        {
            get { return this.Style.Width; }
            set { this.Style.Width = value; }
        }

        public NavGroupCollection Items
        {
            get { return items; }
        }
    }
}
