/*
 * Renders the server side of the main panels as a div and passes their settings to client script.
 * ClientPanelBase gives the panel a fixed ID, opens the outer div in BeginRender and sends
 * showPage as a script property. SDIPanel and MDIPanel each name their own script type and CSS
 * class, and each closes that div in its EndRender. Before closing the div, MDIPanel writes a tab
 * bar made of a handle span, an empty captions div and an empty children div. It also sends its
 * flags, event handler names and any page groups to script.
 */
using Galbenia.Web.Html;
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
    public class ClientPanelBase : WebControlEx
    {
        /// <summary>
        /// Sent to script as showPage. It stays null unless set through ShowPage.
        /// </summary>
        private string showPage = null;

        public ClientPanelBase()
            : base()
        {
            // Every subclass starts with this same fixed ID, and only setting ID again after
            // construction changes it.
            this.ID = "__mainPanel";
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            // The div opened here is left open, and each subclass's EndRender closes it with
            // WriteEndTag after writing any inner markup.
            writer.WriteBeginDiv();
        }

        protected override void InitScript()
        {
            base.InitScript();
            // This is added after the base properties, so every subclass that calls
            // base.InitScript sends showPage as well.
            AddScriptProperty("showPage", showPage);
        }

        public string ShowPage
        {
            get { return showPage; }
            set { showPage = value; }
        }
    }

    public class SDIPanel : ClientPanelBase
    {
        /// <summary>
        /// One constant serves as both the script type name and the CSS class.
        /// </summary>
        private const string cSDIPanel = "SDIPanel";

        protected override string GetScriptTypeName()
        {
            return cSDIPanel;
        }

        protected override string GetCssClass()
        {
            return cSDIPanel;
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            // Closes the div opened in ClientPanelBase.BeginRender, because SDIPanel writes no
            // inner markup of its own.
            writer.WriteEndTag();
        }
    }

    public class MDIPanel : ClientPanelBase
    {
        private const string cMDIPanel = "MDIPanel";

        private int offsetWidth;

        private string bgImage;

        private bool showTabHeader = true;

        private string onSelected;
        private string onTabItemRightClick;
        private string innerBlockID;
        private string onMDIBarHandleClick;

        //是否允许关闭
        private bool pageAllowClose = true;

        //是否显示允许关闭控件
        private bool showPageAllowClose = true;
        /// <summary>
        /// CSS class for the handle's span. It is written as it is, even when it was never set.
        /// </summary>
        public string MDIBarHandleIConCss { get; set; }

        /// <summary>
        /// Starts as an empty list, but the setter can replace it with null, and InitScript allows
        /// for that.
        /// </summary>
        private PageGroupList pageGroups = new PageGroupList();

        protected override string GetCssClass()
        {
            return cMDIPanel;
        }

        protected override string GetScriptTypeName()
        {
            return cMDIPanel;
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptEvent("selected", onSelected);
            // The two handlers here are read through their properties, which return the same
            // fields as the ones used directly.
            AddScriptEvent("tabItemRightClick", OnTabItemRightClick);
            AddScriptEvent("mdiBarHandleClick", OnMDIBarHandleClick);
            AddScriptProperty("offsetWidth", offsetWidth);
            AddScriptProperty("innerBlockID", innerBlockID);
            AddScriptProperty("showTabHeader", showTabHeader, true);
            AddScriptProperty("pageAllowClose", pageAllowClose, true);
            AddScriptProperty("showPageAllowClose", showPageAllowClose, true);
            // Page groups are sent only when the list holds at least one group, so a null or empty
            // list sends nothing.
            if (pageGroups != null && pageGroups.Count > 0)
            {
                AddScriptProperty("pageGroups", pageGroups);
            }
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);

            writer.WriteBeginDiv();
            string tagClass = "MDIBar";
            // A hidden header still writes the bar and only adds dnone to its class. For example,
            // ShowTabHeader false gives MDIBar joined with dnone.
            if (!showTabHeader) { tagClass = HtmlUtils.JoinCssClass(tagClass, "dnone"); }
            writer.WriteClassAttribute(tagClass);

            writer.WriteBeginDiv();
            writer.WriteClassAttribute("MDIBarHandle");

            writer.WriteBeginSpan();
            writer.WriteClassAttribute(MDIBarHandleIConCss);
            writer.WriteTitleAttribute("向上收缩/向下展开");
            writer.WriteEndTag();

            // Closes MDIBarHandle, after the span inside it was already closed.
            writer.WriteEndTag();

            writer.WriteBeginDiv();
            writer.WriteClassAttribute("MDITabBar");

            //写入每个Page Header
            writer.WriteBeginDiv();
            writer.WriteClassAttribute("MDITabCaptions");
            // These three closes end MDITabCaptions, MDITabBar and MDIBar in that order, so
            // MDIChilds becomes a sibling of MDIBar inside the panel div.
            writer.WriteEndTag();
            writer.WriteEndTag();
            writer.WriteEndTag();

            writer.WriteBeginDiv();
            writer.WriteClassAttribute("MDIChilds");
            writer.WriteEndTag();

            // Closes the panel div opened in ClientPanelBase.BeginRender.
            writer.WriteEndTag();
        }


        public int OffsetWidth
        {
            get { return offsetWidth; }
            set { offsetWidth = value; }
        }

        public string InnerBlockID
        {
            get { return innerBlockID; }
            set { innerBlockID = value; }
        }


        public bool ShowTabHeader
        {
            get { return showTabHeader; }
            set { showTabHeader = value; }
        }


        public bool PageAllowClose
        {
            get { return pageAllowClose; }
            set { pageAllowClose = value; }
        }


        public bool ShowPageAllowClose
        {
            get { return showPageAllowClose; }
            set { showPageAllowClose = value; }
        }

        public string BgImage
        {
            get { return bgImage; }
            set { bgImage = value; }
        }

        public PageGroupList PageGroups
        {
            get
            {
                return pageGroups;
            }
            set
            {
                pageGroups = value;
            }
        }

        public string OnSelected
        {
            get { return onSelected; }
            set { onSelected = value; }
        }

        public string OnTabItemRightClick
        {
            get { return onTabItemRightClick; }
            set { onTabItemRightClick = value; }
        }

        public string OnMDIBarHandleClick
        {
            get { return onMDIBarHandleClick; }
            set { onMDIBarHandleClick = value; }
        }
    }
}
