/*
 * Extends PagerBase with item counting, show-all loading, a summary flag and display options sent
 * to client script. A Pager either stands as its own tag or is built by an owning tag through the
 * ITag constructor, which borrows the owner's context and root. A Pager built that way does not
 * send its first page of items with its own script. When showAll is set, the first-page request
 * asks the data source for every item at once, using -1 or the full count as the page size.
 */
using System.Collections.Generic;
using System.Web.UI;
using Galbenia.Web.DataSources;
using Galbenia.Exceptions;
using Galbenia.Web.Help;
using System.Web;
using Galbenia.Web.Html;

namespace Galbenia.Web.Script.UI
{
    public class Pager : PagerBase
    {
        /// <summary>
        /// Set only by the ITag constructor, and it keeps itemList out of InitScript.
        /// </summary>
        private bool createdByOwner;
        private bool hasSummary;
        private bool showItemCount = true;
        /// <summary>
        /// These two defaults come from Settings.
        /// </summary>
        private bool showRefreshButton = Settings.GridPagerDefaultShowRefreshButton;
        private bool showGotoButton = Settings.GridPagerDefaultShowGotoButton;
        private bool showAll;
        private bool autoFocus = true;
        private string summaryLabel;
        private string follow;
        private string onPageIndexChanged;

        public Pager() { }

        public Pager(ITag owner)
            : this()
        {
            Context = owner.Context;
            Root = owner.Root;
            createdByOwner = true;
        }

        public override object GetDataSourceFirstPageItemList(DataOrder defaultDataOrder, Dictionary<string, ColumnDetail> columnData)
        {
            InitDataSource();
            if (dataSource == null)
            {
                return null;
            }

            // Repeats the base steps, and only the page size chosen below differs.
            dataSource.ColumnData = columnData;
            dataSource.InvalidateCache();
            if (defaultDataOrder != null && dataSource is IPagerDataSort)
            {
                ((IPagerDataSort)dataSource).SetOrders(new DataOrder[] { defaultDataOrder });
            }
            int pageSize = PageSize;
            // Show-all uses a page size of -1 when the data source supports it, and otherwise the
            // full item count. For example, 237 items without that support give GetItemList(0,
            // 237).
            if (showAll)
            {
                if (dataSource is IPagerDataSourceSupportsShowAll)
                {
                    pageSize = -1;
                }
                else
                {
                    pageSize = GetDataSourceItemCount();
                }
            }
            return dataSource.GetItemList(0, pageSize);
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("maxPageSize", (int)MaxPageSize, Settings.GridPagerDefaultMaxPageSize);
            AddScriptProperty("showItemCount", showItemCount, true);
            AddScriptProperty("showRefreshButton", showRefreshButton, Settings.GridPagerDefaultShowRefreshButton);
            AddScriptProperty("showGotoButton", showGotoButton, Settings.GridPagerDefaultShowGotoButton);
            AddScriptProperty("showAll", showAll, false);

            if (DataSource != null)
            {
                // With LazyPageItem set, the item count is not computed here.
                if (!LazyPageItem)
                {
                    AddScriptProperty("itemCount", (int)GetDataSourceItemCount(), 0);
                }
                if (!createdByOwner)
                {
                    // Reaches the override above through PagerBase's internal overload, with no
                    // default order and an empty column map.
                    AddScriptProperty("itemList", GetDataSourceFirstPageItemList());
                }
                AddScriptProperty("hasSummary", hasSummary, false);
                // hasDataSource is sent, always as true, only when a DataSource is set.
                AddScriptProperty("hasDataSource", true);
            }
            AddScriptProperty("summaryLabel", summaryLabel);
            AddScriptProperty("follow", follow);
            AddScriptProperty("autoFocus", autoFocus, true);

            AddScriptEvent("pageIndexChanged", onPageIndexChanged);
        }

        /// <summary>
        /// Write-only, and settable only from inside this assembly.
        /// </summary>
        internal bool HasSummary
        {
            set { hasSummary = value; }
        }

        public int Width
        {
            get { return this.Style.Width; }
            set { this.Style.Width = value; }
        }

        public bool ShowItemCount
        {
            get { return showItemCount; }
            set { showItemCount = value; }
        }

        public bool ShowRefreshButton
        {
            get { return showRefreshButton; }
            set { showRefreshButton = value; }
        }

        public bool ShowGotoButton
        {
            get { return showGotoButton; }
            set { showGotoButton = value; }
        }

        public bool ShowAll
        {
            get { return showAll; }
            set { showAll = value; }
        }

        public bool AutoFocus
        {
            get { return autoFocus; }
            set { autoFocus = value; }
        }

        public string SummaryLabel
        {
            get { return summaryLabel; }
            set { summaryLabel = value; }
        }

        public string Follow
        {
            get { return follow; }
            set { follow = value; }
        }

        public string OnPageIndexChanged
        {
            get { return onPageIndexChanged; }
            set { onPageIndexChanged = value; }
        }
    }
}
