/*
 * Keeps pager settings and turns the DataSource object into an IPagerDataSource tied to the
 * current session. InitDataSource runs lazily, on first use by the item-list or item-count
 * methods. It casts the object, fills in the page URL and an expansion ID, and saves a PagerInfo
 * in session under the pager's client ID. The item count is fetched once and cached, while the
 * first page is read fresh after the data source's cache is cleared. InitScript sends the settings
 * to the client, and also sends query params when SaveQueryParams asks for them.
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
    public class PagerBase : WebControl
    {
        /// <summary>
        /// Used as both the CSS class and the script type name.
        /// </summary>
        protected string cPager = "Pager";

        private int pageSize = Settings.DefaultRowCount;
        private bool pagerPageSizeChangeLoadData;
        private int maxPageSize = Settings.GridPagerDefaultMaxPageSize;
        private bool saveQueryParams = Settings.GridDefaultSavedQueryParams;
        private int numericButtonCount = 10;

        private string target;
        private string targetConfigID;
        private bool showBaseInfoExpand;
        private bool hasReportFormula;

        /// <summary>
        /// -1 means the count has not been read yet.
        /// </summary>
        private int itemCountCache = -1;

        private object dataSourceObj;
        /// <summary>
        /// Holds the same object as DataSource once InitDataSource has cast and set it up, and null
        /// before that.
        /// </summary>
        public IPagerDataSource dataSource;

        public string Target
        {
            get { return target; }
            set { target = value; }
        }
        public bool ShowBaseInfoExpand
        {
            get { return showBaseInfoExpand; }
            set { showBaseInfoExpand = value; }
        }
        public bool HasReportFormula
        {
            get { return hasReportFormula; }
            set { hasReportFormula = value; }
        }

        public string TargetConfigID
        {
            get { return targetConfigID; }
            set { targetConfigID = value; }
        }

        public int NumericButtonCount
        {
            get { return numericButtonCount; }
            set { numericButtonCount = value; }
        }

        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }
        }

        public bool PagerPageSizeChangeLoadData
        {
            get { return pagerPageSizeChangeLoadData; }
            set { pagerPageSizeChangeLoadData = value; }
        }

        public int MaxPageSize
        {
            get { return maxPageSize; }
            set { maxPageSize = value; }
        }

        public bool SaveQueryParams
        {
            get { return saveQueryParams; }
            set { saveQueryParams = value; }
        }

        /// <summary>
        /// Setting a new object after InitDataSource has run leaves dataSource unchanged.
        /// </summary>
        public object DataSource
        {
            get { return dataSourceObj; }
            set { dataSourceObj = value; }
        }

        public bool ShowQueryTips { get; set; }

        public bool LazyPageItem { get; set; }

        protected override string GetCssClass()
        {
            return cPager;
        }

        protected override string GetScriptTypeName()
        {
            return cPager;
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginDiv();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            writer.WriteEndTag();
        }

        internal object GetDataSourceFirstPageItemList()
        {
            // Passes no default order and an empty column map. Because the target is virtual, the
            // call goes to an override such as Pager's.
            return GetDataSourceFirstPageItemList(null, new Dictionary<string, ColumnDetail>());
        }

        public virtual object GetDataSourceFirstPageItemList(DataOrder defaultDataOrder, Dictionary<string, ColumnDetail> columnData)
        {
            InitDataSource();
            if (dataSource == null)
            {
                return null;
            }

            // Column data is set and the cache cleared before reading, so each call reads with the
            // current columns.
            dataSource.ColumnData = columnData;
            dataSource.InvalidateCache();
            // Only a data source that implements IPagerDataSort receives the default order.
            if (defaultDataOrder != null && dataSource is IPagerDataSort)
            {
                ((IPagerDataSort)dataSource).SetOrders(new DataOrder[] { defaultDataOrder });
            }
            // Always returns the first page, starting at 0 with pageSize items.
            return dataSource.GetItemList(0, pageSize);
        }

        internal int GetDataSourceItemCount()
        {
            InitDataSource();
            if (dataSource == null)
            {
                return 0;
            }

            // The count is read once per control. A negative count from the data source would be
            // read again on each call.
            if (itemCountCache < 0)
            {
                itemCountCache = dataSource.GetItemCount();
            }
            return itemCountCache;
        }

        internal void InitDataSource()
        {
            // Returns early when the data source is already set up or when there is nothing to set
            // up.
            if (dataSource != null || dataSourceObj == null)
            {
                return;
            }
            // Rejects an object that does not implement IPagerDataSource and names its type.
            if (!typeof(IPagerDataSource).IsInstanceOfType(dataSourceObj))
            {
                throw new ScriptTagException(string.Format("<Pager> 的 DataSource ({0}) 没有实现 IPagerDataSource 接口", dataSourceObj.GetType().Name));
            }
            // Needs an HTTP session, and the ClientID read here is the key that the PagerInfo is
            // stored under.
            string sessionID = Context.Session.SessionID;
            string pagerClientID = this.ClientID;
            dataSource = (IPagerDataSource)dataSourceObj;
            dataSource.PageUrl = Galbenia.Web.Context.HttpContext.Request.Path;
            // For example, InternalID p1, Target grid and no TargetConfigID give p1_grid_.
            dataSource.GridExpandInfoId = Page.InternalID + "_" + Target + "_" + TargetConfigID;
            dataSource.ShowBaseInfoExpand = ShowBaseInfoExpand;
            dataSource.HasReportFormula = HasReportFormula;
            PagerInfo pagerInfo = new PagerInfo(sessionID, pagerClientID, dataSource);
            // Any PagerInfo stored under the same client ID is read before the new one is saved
            // over it.
            PagerInfo oldInfo = Context.Session.GetPagerInfo(pagerClientID, false);
            if (oldInfo != null)
            {
                //增加已经创建数据源的计数
                //实际的数据源对象有可能已经被SessionExpress删掉, 但这个计数仍然保留
                pagerInfo.CreatedCount += oldInfo.CreatedCount;
            }
            // Saves the new PagerInfo, with its merged count, in session.
            pagerInfo.SaveCache(Context.Session);
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("pageSize", pageSize, 10);
            AddScriptProperty("pagerPageSizeChangeLoadData", pagerPageSizeChangeLoadData, false);
            AddScriptProperty("target", target);
            AddScriptProperty("showBaseInfoExpand", showBaseInfoExpand, false);
            AddScriptProperty("hasReportFormula", hasReportFormula, false);
            AddScriptProperty("numericButtonCount", numericButtonCount, 10);
            AddScriptProperty("showQueryTips", ShowQueryTips, Settings.GridDefaultShowQueryTips);
            // When SaveQueryParams is true, DataSource must support returning query params, or
            // this throws. A null result is sent as an empty object, so the client always receives
            // one. With a null DataSource no query params are sent.
            if (saveQueryParams && dataSourceObj != null)
            {
                if (!(dataSourceObj is IPagerDataSourceGetQueryParams))
                {
                    throw new ScriptException(dataSourceObj.GetType().Name + " 不支持 PagerSaveQueryParams=true");
                }
                else
                {
                    object queryParams = ((IPagerDataSourceGetQueryParams)dataSourceObj).GetQueryParams();
                    this.AddScriptProperty("queryParams", queryParams == null ? new HashObject() : queryParams);
                }
            }
        }
    }
}
