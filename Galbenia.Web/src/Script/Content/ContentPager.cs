/*
 * Renders a numbered pager for a server-bound data source and supplies the matching page of items.
 * The DataSource object is checked and bound lazily by InitDataSource, which each data-reading
 * method calls first, and its item count is cached after the first read. At render time the page
 * index comes from the query string, where it is one-based, and is zero-based inside. RenderBody
 * works out the page count, then writes the item count, a previous button, a window of numeric
 * buttons and a next button. Enabled buttons are anchors carrying a _pageIndex attribute and, when
 * ShowLink is on, a link that keeps the current request parameters.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections;
using System.Web;
using Galbenia.Collections;
using Galbenia.Common;
using Galbenia.Web.Ajax;
using Galbenia.Web.Common;
using Galbenia.Web.DataSources;
using Galbenia.Web.Html;
using Galbenia.Web.Scripts;

namespace Galbenia.Web.Script.Content
{
    public class ContentPager : ContentControl
    {
        /// <summary>
        /// Serves as both the CSS class and the client script type name.
        /// </summary>
        private const string cContentPager = "ContentPager"; //js 对象类名

        private object dataSourceObj;
        private IPagerDataSource dataSource;
        private string target;  // for grid, default(null) is Pager
        private bool showAll;
        private bool showLink;
        private const string cButtonCssClass = "ContentPagerButton";
        private int pageSize = Settings.DefaultRowCount;
        private bool showItemCount = true;
        /// <summary>
        /// -1 means the count has not been read yet; GetDataSourceItemCount fills it once, so later
        /// changes to the source's count are not seen by this pager.
        /// </summary>
        private int itemCountCache = -1;
        /// <summary>
        /// Size of the numeric button window; the setter keeps it at 2 or more.
        /// </summary>
        private int numericButtonCount = 10;

        public ContentPager()
        {
        }

        /// <summary>
        /// Lets an owning tag create a pager that shares its Context and Root.
        /// </summary>
        internal ContentPager(ITag owner)
            : this()
        {
            this.Context = owner.Context;
            this.Root = owner.Root;
        }

        protected override string GetCssClass()
        {
            return cContentPager;
        }

        protected override string GetScriptTypeName()
        {
            return cContentPager;
        }

        /// <summary>
        /// Turns the DataSource object into the typed source on first use, and does nothing once
        /// dataSource is set. A non-null object must implement both IPagerDataSource and
        /// IPagerDataSourceServerBinding, or a ScriptTagException is thrown; the accepted source is
        /// switched to server binding. With no DataSource, dataSource stays null and callers fall
        /// back to zero items or a null list.
        /// </summary>
        private void InitDataSource()
        {
            if (dataSource == null)
            {
                if (dataSourceObj != null)
                {
                    if (!(dataSourceObj is IPagerDataSource && dataSourceObj is IPagerDataSourceServerBinding))
                        throw new ScriptTagException(string.Format("<Pager> 的 DataSource ({0}) 必须实现 IPagerDataSource 及 IPagerDataSourceModeSetter 接口", dataSourceObj.GetType().Name));

                    dataSource = (IPagerDataSource)dataSourceObj;
                    ((IPagerDataSourceServerBinding)dataSource).SetServerBinding(true);
                }
            }
        }

        /// <summary>
        /// Returns 0 without a data source; otherwise the source is asked once and the value is
        /// kept in itemCountCache for the pager's lifetime.
        /// </summary>
        private int GetDataSourceItemCount()
        {
            InitDataSource();

            if (dataSource != null)
            {
                if (itemCountCache < 0)
                    itemCountCache = dataSource.GetItemCount();
                return itemCountCache;
            }

            return 0;
        }

        /// <summary>
        /// Fetches one page: with pageSize 10 and pageIndex 2 it asks for items from offset 20,
        /// count 10. summary is always null here. For a PagerDataSource the query parameters are
        /// applied through a ParamsConverter first, and the ShowAll flag is passed on before the
        /// fetch.
        /// </summary>
        internal object GetDataSourcePageItemList(IHashObject queryParams, int pageIndex, out object summary)
        {
            InitDataSource();
            summary = null;
            if (dataSource == null)
                return null;

            if (dataSource is PagerDataSource)
            {
                PagerDataSource ds = (PagerDataSource)dataSource;
                ds.SetObjectConverter(new ParamsConverter(JavaScriptSerializer.CreateInstance(), "queryParams"));
                if (queryParams != null)
                    ds.SetQueryParams(queryParams);
            }

            if (dataSource is IPagerDataSourceServerBinding)
                ((IPagerDataSourceServerBinding)dataSource).SetShowAll(showAll);

            // Asking for the first page drops the source's cache so a fresh query is made.
            if (pageIndex == 0)
                dataSource.InvalidateCache();

            return dataSource.GetItemList(pageIndex * pageSize, pageSize);
        }

        /// <summary>
        /// Publishes the target's client id and, for a server-bound source, its query parameters to
        /// the client object.
        /// </summary>
        protected override void InitScript()
        {
            base.InitScript();
            this.AddScriptProperty("target", GetClientID(target));

            if (dataSource is IPagerDataSourceServerBinding)
            {
                AddScriptProperty("queryParams", ((IPagerDataSourceServerBinding)dataSource).GetQueryParams());
            }
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginDiv();
        }

        /// <summary>
        /// Reads the page number only on full requests. The query value is one-based, so a value of
        /// 3 gives index 2; a missing or non-numeric value, or one below 1, returns defaultValue.
        /// </summary>
        internal int GetPageIndex(int defaultValue)
        {
            if (context.IsFullRequest)
            {
                string pageQueryStringName = GetPageQueryStringName();
                string pageIndexValue = context.Request.QueryString[pageQueryStringName];
                int pageIndex;
                if (pageIndexValue != null && Int32.TryParse(pageIndexValue, out pageIndex) && pageIndex >= 1)
                    return pageIndex - 1;
            }
            return defaultValue;
        }

        /// <summary>
        /// The pager body goes inside the div opened in BeginRender, and that div is closed
        /// afterwards.
        /// </summary>
        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            RenderBody(writer, GetPageIndex(0));
            writer.WriteEndTag();
        }

        /// <summary>
        /// Nothing is written when there is at most one page, and ShowAll always gives one page.
        /// The page count rounds up, so 25 items at pageSize 10 give 3 pages. A pageSize of 0 with
        /// ShowAll off makes the decimal division throw.
        /// </summary>
        internal void RenderBody(HtmlTextWriter writer, int pageIndex)
        {
            int itemCount = GetDataSourceItemCount();
            int pageCount = showAll ? 1 : (int)Math.Ceiling((decimal)itemCount / (decimal)pageSize);

            if (pageCount <= 1)
                return;

            if (showItemCount)
            {
                writer.WriteBeginSpan();
                writer.WriteClassAttribute("ContentPagerItemCount");
                writer.WriteText(String.Format("共{0}条", itemCount));
                writer.WriteEndTag();
            }

            // Previous is enabled only past the first page; when disabled it becomes a span with
            // ContentPagerLinkDisabled.
            RenderPrevNext(writer, "&lt;&lt;", "上一页", pageIndex - 1, pageIndex > 0);

            // Shows one window of numericButtonCount pages. With 10 per window and pageIndex 13,
            // the window starts at 10 and shows [11] to [20], cut at pageCount. The current page
            // is a span marked ContentPagerLinkCurr. An index at or past pageCount, such as 50 of
            // 3 pages, leaves the window empty.
            int startPageIndex = (pageIndex / numericButtonCount) * numericButtonCount;
            for (int i = startPageIndex, end = Math.Min(startPageIndex + numericButtonCount, pageCount); i < end; i++)
                RenderButton(writer, String.Format("[{0}]", i + 1), null, i, i != pageIndex, "ContentPagerLinkCurr");

            // Next is enabled only before the last page.
            RenderPrevNext(writer, "&gt;&gt;", "下一页", pageIndex + 1, pageIndex < (pageCount - 1));
        }

        private void RenderPrevNext(HtmlTextWriter writer, string text, string hint, int pageIndex, bool canDo)
        {
            RenderButton(writer, text, hint, pageIndex, canDo, "ContentPagerLinkDisabled");
        }

        /// <summary>
        /// An enabled button becomes an anchor with the button class and a _pageIndex attribute
        /// holding the zero-based index. A disabled one becomes a span with the button class plus
        /// disabledCssClass.
        /// </summary>
        private void RenderButton(HtmlTextWriter writer, string text, string hint, int pageIndex, bool canDo, string disabledCssClass)
        {
            if (canDo)
            {
                new A(GetPageLink(pageIndex), text, null, hint, cButtonCssClass) { ["_pageIndex"] = pageIndex.ToString() }.Render(writer);
            }
            else
            {
                writer.WriteBeginSpan();
                writer.WriteClassAttribute("ContentPagerButton " + disabledCssClass);
                writer.WriteText(text);
                writer.WriteEndTag();
            }
        }

        /// <summary>
        /// Builds the query-string key for each target: "grid" gives __Page, a target named list
        /// gives __Page_list, and a null target gives __Page_.
        /// </summary>
        private string GetPageQueryStringName()
        {
            return "__Page" + (target != "grid" ? "_" + target : null);
        }

        /// <summary>
        /// Without ShowLink the anchor gets an inert javascript href. Otherwise the link repeats
        /// the current parameters, with this pager's key set to the one-based page number. When
        /// context.RequestParams exists, that dictionary itself receives the key; otherwise a new
        /// one is filled from the query string.
        /// </summary>
        private string GetPageLink(int pageIndex)
        {
            if (!showLink)
                return "javascript:;";

            IDictionary<string, object> parameters = context.RequestParams;
            if (parameters == null)
            {
                parameters = new Dictionary<string, object>();
                NameValueCollection qs = context.Request.QueryString;
                foreach (string key in qs)
                {
                    parameters[key] = qs[key];
                }
            }
            parameters[GetPageQueryStringName()] = pageIndex + 1;
            return "?" + InternalUtils.DictionaryToQueryString(parameters);
        }

        public int PageSize { get { return pageSize; } set { pageSize = value; } }

        public object DataSource { get { return dataSourceObj; } set { dataSourceObj = value; } }

        public string Target { get { return target; } set { target = value; } }

        public bool ShowItemCount { get { return showItemCount; } set { showItemCount = value; } }

        public bool ShowAll { get { return showAll; } set { showAll = value; } }

        public bool ShowLink { get { return showLink; } set { showLink = value; } }

        /// <summary>
        /// Values below 2 are rejected with a ScriptException.
        /// </summary>
        public int NumericButtonCount
        {
            get { return numericButtonCount; }
            set
            {
                if (value < 2)
                    throw new ScriptException("值必须 >= 2");
                numericButtonCount = value;
            }
        }

        /// <summary>
        /// The pager's alignment is stored as the control's text-align style.
        /// </summary>
        public HAlign Align { get { return Style.TextAlign; } set { Style.TextAlign = value; } }
    }
}
