/*
 * Builds a tabbed control in which PageControl keeps an ordered list of TabPage children and at
 * most one TabContainer, and renders a header of captions plus a body of pages. Child tags do not
 * render when they run. Their DoTag only hands them to the parent PageControl, which collects them
 * while its EndRender invokes its body. After that, PageControl writes the header above or below
 * the body according to TabPosition. It then renders each page without script and marks unselected
 * pages hidden. Later, RegisterInitScript registers script for the control, each page and the
 * container. Captions and pages are paired by their order in the list.
 */
using System.Collections.Generic;
using Galbenia.Language;
using System.Resources;
using Galbenia.Web.Help;

namespace Galbenia.Web.Script.UI
{
    [ChildType(typeof(TabPage), typeof(TabContainer), TypeName = "TabPage")]
    public class PageControl : WebControlEx
    {

        private bool showTabHeader = true;
        private int selectedTabIndex;
        private int height;
        private string onSelected;
        private bool tabHeaderHidden;
        /// <summary>
        /// Filled only through AddTab, in the order the TabPage tags run.
        /// </summary>
        private List<TabPage> tabs = new List<TabPage>();

        private TabPosition tabPosition;

        private string cPageControl = "PageControl";
        /// <summary>
        /// Set by TabContainer.DoTag and left null when there is none; a second container replaces
        /// the first.
        /// </summary>
        private TabContainer tabContainer;

        protected override string GetScriptTypeName()
        {
            return cPageControl;
        }

        protected override string GetCssClass()
        {
            string tabPosClass = "";
            // Any value other than Top, Left or Right, including Bottom, falls through to
            // TabBottom.
            if (tabPosition == Galbenia.Web.Script.TabPosition.Top)
            {
                tabPosClass = "TabTop";
            }
            else if (tabPosition == Galbenia.Web.Script.TabPosition.Left)
            {
                tabPosClass = "TabLeft";
            }
            else if (tabPosition == Galbenia.Web.Script.TabPosition.Right)
            {
                tabPosClass = "TabRight";
            }
            else
            {
                tabPosClass = "TabBottom";
            }

            string result = Galbenia.Web.Html.HtmlUtils.JoinCssClass(cPageControl, tabPosClass);
            // Flex0 is added once a width or height above zero is set. For example, Left with
            // Width 300 gives PageControl, TabLeft and Flex0 joined.
            if (Width > 0 || Height > 0)
            {
                result = Galbenia.Web.Html.HtmlUtils.JoinCssClass(result, "Flex0");
            }
            return result;
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            // Opens the outer div, which EndRender closes last.
            writer.WriteBeginDiv();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);

            // Running the body is what fills tabs and tabContainer, so the TabCount check and all
            // the rendering below must follow it.
            InvokeBody(writer);

            if (TabCount == 0)
            {
                // A PageControl with no TabPage child is rejected at render time.
                throw new ScriptTagException("<PageControl>标签中至少必须有一个<TabPage>标签");
            }
            if (tabPosition != Galbenia.Web.Script.TabPosition.Bottom)
            {
                RenderHeader(writer);
            }

            writer.WriteBeginDiv();
            writer.WriteClassAttribute(showTabHeader ? "TabBody" : "TabBodyNoHeader");
            // Height sizes the body div with inline height and overflow auto, not the whole
            // control. Zero or less leaves the body unsized.
            if (height > 0)
            {
                CssStyleCollection cssStyle = new CssStyleCollection();
                cssStyle.Height = height;
                cssStyle.Overflow = "auto";
                writer.WriteStyleAttribute(cssStyle.Value);
            }

            for (int i = 0; i < tabs.Count; i++)
            {
                TabPage tab = tabs[i];
                bool isSelected = i == selectedTabIndex;
                // A selected but invisible page passes the selection on by moving selectedTabIndex
                // forward, and the next pass of the loop then treats that page as selected. For
                // example, if index 1 is hidden and index 2 visible, page 2 shows. If the last
                // page is the hidden one, the index ends past the end and every page gets Hided.
                if (isSelected && !tab.Visible)
                {
                    isSelected = false;
                    selectedTabIndex += 1;
                }
                if (!isSelected)
                {
                    // Unselected pages get the Hided class, while the selected page keeps its own
                    // class.
                    tab.CssClass = "Hided";
                }

                // Pages are rendered without script here, and their script is registered later in
                // RegisterInitScript.
                tab.RenderTagWithoutScript(writer);
            }
            writer.WriteEndTag();

            // For Bottom the header comes after the body, so RenderHeader sees the Hided classes
            // that the loop above assigned.
            if (tabPosition == Galbenia.Web.Script.TabPosition.Bottom)
            {
                RenderHeader(writer);
            }

            writer.WriteEndTag();
        }

        public override void RegisterInitScript(HtmlTextWriter writer)
        {
            base.RegisterInitScript(writer);

            // Pages and the container were rendered without script, so their init scripts are
            // registered here, after the control's own.
            foreach (TabPage tab in tabs)
            {
                tab.RegisterInitScript(writer);
            }
            if (tabContainer != null)
            {
                tabContainer.RegisterInitScript(writer);
            }
        }

        private void RenderHeader(HtmlTextWriter writer)
        {
            string tagClass = "TabHeader dselect";

            if (!showTabHeader)
            {
                // A hidden header is still written, but it is marked dnone.
                tagClass = Galbenia.Web.Html.HtmlUtils.JoinCssClass("dnone", tagClass);
            }
            writer.WriteBeginDiv();
            writer.WriteClassAttribute(tagClass);

            writer.WriteBeginDiv();
            writer.WriteClassAttribute("TabCaptions");
            foreach (TabPage tab in tabs)
            {
                // A caption's class is the page's CssClass plus _Caption, then the Icon class. For
                // example, CssClass Hided and Icon ico give TabCaption joined with Hided_Caption
                // and ico.
                string tabCaptionClass = tab.CssClass;

                if (!string.IsNullOrEmpty(tabCaptionClass))
                {
                    tabCaptionClass += "_Caption";
                }
                if (!string.IsNullOrEmpty(tab.Icon))
                {
                    tabCaptionClass = Galbenia.Web.Html.HtmlUtils.JoinCssClass(tabCaptionClass, tab.Icon);
                }

                writer.WriteBeginDiv();
                // Each caption's ID is its page's ClientID plus _button, which pairs the caption
                // with its page.
                writer.WriteIdAttribute(tab.ClientID + "_button");
                writer.WriteVisibleAttribute(tab.Visible);
                tagClass = Galbenia.Web.Html.HtmlUtils.JoinCssClass("TabCaption", tabCaptionClass);
                writer.WriteClassAttribute(tagClass);
                // Tab index 0 lets the keyboard focus each caption.
                writer.WriteTabIndexAttribute(0);
                // With a LangID the text comes from AppLanguage, which is also given Caption.
                // Without one, Caption is written as it is.
                string txtCaption = string.IsNullOrEmpty(tab.LangID) ? tab.Caption : AppLanguage.GetText(tab.LangID, tab.Caption);
                writer.WriteText(txtCaption);
                writer.WriteEndTag();
            }
            writer.WriteEndTag();

            //写入Header右端的按钮
            writer.WriteBeginDiv();
            writer.WriteClassAttribute("TabSpace");
            // If there is a container, it is rendered without script inside the header's TabSpace
            // div.
            if (tabContainer != null)
            {
                tabContainer.RenderTagWithoutScript(writer);
            }
            writer.WriteEndTag();

            writer.WriteEndTag();
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("showTabHeader", showTabHeader, true);
            AddScriptProperty("selectedTabIndex", selectedTabIndex, -1);
            AddScriptProperty("tabPosition", tabPosition, Galbenia.Web.Script.TabPosition.Top);

            AddScriptEvent("selected", onSelected);
        }

        public TabPosition TabPosition
        {
            get { return tabPosition; }
            set { tabPosition = value; }
        }

        public bool ShowTabHeader
        {
            get { return showTabHeader; }
            set { showTabHeader = value; }
        }

        public bool TabHeaderHidden
        {
            get { return tabHeaderHidden; }
            set { tabHeaderHidden = value; }
        }

        public int SelectedTabIndex
        {
            get { return selectedTabIndex; }
            set { selectedTabIndex = value; }
        }

        /// <summary>
        /// Width is kept in Style, while Height is kept in a field and applied only to the body
        /// div.
        /// </summary>
        public int Width
        {
            get { return this.Style.Width; }
            set { this.Style.Width = value; }
        }

        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        public string OnSelected
        {
            get { return onSelected; }
            set { onSelected = value; }
        }

        public int TabCount
        {
            get
            {
                return tabs.Count;
            }
        }

        public List<TabPage> Tabs
        {
            get { return tabs; }
        }

        public void AddTab(TabPage tab)
        {
            // Setting Parent is what lets the page's PageControl property find this control.
            tab.Parent = this;
            tabs.Add(tab);
        }

        public void SetTabContainer(TabContainer value)
        {
            tabContainer = value;
        }
    }

    [ChildType(TypeName = "Control")]
    public class TabPage : WebControl
    {
        private const string cTabPage = "TabPage";
        private bool visible = true;

        private string caption;

        private string activeControl;
        private WebControl content;
        private string icon;

        /// <summary>
        /// Throws unless the parent is a PageControl, so DoTag and InitScript fail at once outside
        /// one.
        /// </summary>
        private PageControl PageControl
        {
            get
            {
                if (parent == null || !(parent is PageControl))
                {
                    throw new ScriptTagException("<TabPage> 标签只能在 <PageControl> 标签中使用");
                }
                return (PageControl)parent;
            }
        }

        public override void DoTag(HtmlTextWriter writer)
        {
            // Only registers the page, and PageControl writes its markup later.
            PageControl.AddTab(this);
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginDiv();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);

            // When Content is set, it is written inside the page div before the tag's own body.
            if (content != null)
            {
                content.RenderTag(writer);
            }

            InvokeBody(writer);

            writer.WriteEndTag();
        }

        protected override string GetCssClass()
        {
            return cTabPage;
        }

        protected override string GetScriptTypeName()
        {
            return cTabPage;
        }

        protected override void InitScript()
        {
            // pageControlId links the client-side page to its PageControl by ID.
            AddScriptProperty("visible", visible, true);
            AddScriptProperty("langId", LangID);
            AddScriptProperty("tag", Tag);
            AddScriptProperty("pageControlId", PageControl.ID);
            AddScriptProperty("activeControl", activeControl);
        }

        public WebControl Content
        {
            get { return content; }
            set { content = value; }
        }

        public string Icon
        {
            get { return icon; }
            set { icon = value; }
        }

        /// <summary>
        /// Visibility is kept in this class's own field, which defaults to true. PageControl reads
        /// it to hide captions and to move a hidden selection along.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                visible = value;
            }
        }

        public string ActiveControl
        {
            get { return activeControl; }
            set { activeControl = value; }
        }


        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }

        /// <summary>
        /// Another name for Caption.
        /// </summary>
        public string Text
        {
            get { return Caption; }
            set { Caption = value; }
        }
    }

    [ChildType(TypeName = "Control")]
    public class TabContainer : WebControl
    {
        private const string cTabContainer = "TabContainer";
        private bool visible = true;

        private PageControl PageControl
        {
            get
            {
                // Throws unless the parent is a PageControl, which InitScript and DoTag both rely
                // on.
                if (parent == null || !(parent is PageControl))
                {
                    throw new ScriptTagException("<TabContainer> 标签只能在 <PageControl> 标签中使用");
                }
                return (PageControl)parent;
            }
        }

        protected override string GetCssClass()
        {
            return cTabContainer;
        }

        protected override string GetScriptTypeName()
        {
            return cTabContainer;
        }

        protected override void InitScript()
        {
            AddScriptProperty("pageControlId", PageControl.ID);
        }

        public override void DoTag(HtmlTextWriter writer)
        {
            // Only records itself on the PageControl, and RenderHeader renders it later.
            PageControl.SetTabContainer(this);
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

            writer.WriteEndTag();
        }

        public int Width
        {
            get { return this.Style.Width; }
            set { this.Style.Width = value; }
        }

        public int Height
        {
            get { return this.Style.Height; }
            set { this.Style.Height = value; }
        }

        public override bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                visible = value;
            }
        }
    }
}
