/*
 * Base for paged data sources. Subclasses supply the row count and a page of rows. This class
 * stores the sort orders and filters handed in through SetOrders and SetFilter, and exposes them
 * to subclasses through protected properties. SetQueryParams reads subtotal settings from the
 * query parameters into shared state. The generic subclass instead converts the whole parameter
 * set into a typed object through the object converter, which SetObjectConverter must supply
 * before any conversion.
 */
using System;
using System.Collections.Generic;
using Galbenia.Web.Common;
using Galbenia.Web.DataSources;
using Galbenia.Web.Entity;
using Galbenia.Web.Models;
using Galbenia.Web.Script.UI;

namespace Galbenia.Web.Script
{
    /// <summary>
    /// Fields marked NonSerialized are left out when an instance is serialized, so after
    /// deserialization they hold default values; the converter, the reporting flag and the subtotal
    /// lists must then be set again.
    /// </summary>
    [Serializable]
    public abstract class PagerDataSource : IPagerDataSource, IPagerDataSummary, IPagerDataSort, IPagerDataFilter
    {
        /// <summary>记录总数</summary>
        public bool RealRowItemCount { get; set; }

        [NonSerialized]
        private IObjectConverter objectConverter;
        [NonSerialized]
        private bool isReporting;

        /// <summary>
        /// 下面三个变量是作为共用的一个参数，用于存储下面三个参数的值，给扩展使用
        /// 前台设置过来的参数
        /// </summary>
        public PagerDataSourceState PagerDataSourceState { get; internal set; }

        /// <summary>
        /// Filled by SetQueryParams only when the subtotal model key and both field-list keys are
        /// present; otherwise they keep their previous value.
        /// </summary>
        [NonSerialized] protected internal List<string> groupFields;
        [NonSerialized] protected internal List<string> subtotalFields;
        [NonSerialized]
        public IHashObject RefreshItems;
        [NonSerialized]
        public bool IsPartialRefresh;

        /// <summary>
        /// 获取记录总数。
        /// </summary>
        public abstract int GetItemCount();

        /// <summary>
        /// 获取从 <paramref name="first"/> 开始的 <paramref name="count"/> 条记录。
        /// </summary>
        public abstract object GetItemList(int first, int count);

        #region 排序、过滤实现

        private DataOrder[] orders;

        /// <summary>
        /// 当前的排序字段。
        /// </summary>
        protected DataOrder[] Orders
        {
            get { return orders; }
            set { orders = value; }
        }

        /// <summary>
        /// 当前的排序字段。
        /// </summary>
        protected DataOrder Order
        {
            // The first entry stands as the primary sort; the result is null both when no orders
            // were set and when an empty array was set.
            get
            {
                if (orders == null || orders.Length == 0)
                {
                    return null;
                }
                return orders[0];
            }
        }

        private Galbenia.Web.Models.DataFilter filter;
        /// <summary>
        /// 当前的过滤器。
        /// </summary>
        protected Galbenia.Web.Models.DataFilter Filter
        {
            get { return filter; }
            set { filter = value; }
        }

        private Galbenia.Web.Models.DataMulFilter mulFilter;
        /// <summary>
        /// 当前的过滤器。
        /// </summary>
        protected Galbenia.Web.Models.DataMulFilter MulFilter
        {
            get { return mulFilter; }
            set { mulFilter = value; }
        }

        /// <summary>
        /// 设置排序字段。
        /// </summary>
        public virtual void SetOrders(DataOrder[] orders)
        {
            this.orders = orders;
        }

        /// <summary>
        /// 设置过滤器。
        /// </summary>
        public virtual void SetFilter(Galbenia.Web.Models.DataFilter filter, DataMulFilter mulFilter)
        {
            this.filter = filter;
            this.mulFilter = mulFilter;
        }

        #endregion

        #region 公共属性

        private string userIdentifier;
        private string pagerId;

        /// <summary>
        /// PageUrl, UserIdentifier and PagerId are plain stored values with no checks.
        /// </summary>
        public string PageUrl
        {
            get { return pageUrl; }
            set { pageUrl = value; }
        }

        public string UserIdentifier
        {
            get { return userIdentifier; }
            set { userIdentifier = value; }
        }

        public string PagerId
        {
            get { return pagerId; }
            set { pagerId = value; }
        }

        public bool IsReporting
        {
            get { return isReporting; }
            set { isReporting = value; }
        }

        private string pageUrl;
        private string gridExpandInfoId;
        private bool showExpandInfoId;
        private bool hasReportFormula;
        private Dictionary<string, ColumnDetail> columnData;

        public string GridExpandInfoId
        {
            get { return gridExpandInfoId; }
            set { gridExpandInfoId = value; }
        }

        public bool ShowBaseInfoExpand
        {
            get { return showExpandInfoId; }
            set { showExpandInfoId = value; }
        }

        public bool HasReportFormula
        {
            get { return hasReportFormula; }
            set { hasReportFormula = value; }
        }

        public Dictionary<string, ColumnDetail> ColumnData
        {
            get { return columnData; }
            set { columnData = value; }
        }

        #endregion

        public virtual void InvalidateCache() { }

        /// <summary>
        /// 设置查询参数。
        /// </summary>
        public virtual void SetQueryParams(IHashObject queryParams)
        {
            //DataSource本事要实现的功能是其应该实现的，这个实现属于扩展功能。
            if (queryParams.ContainsKey("__sbutotalModel"))
            {
                // The state and both field lists are taken together only when both lists are
                // present, so a request naming just one list keeps the old values.
                if (queryParams.ContainsKey("__subtotalFields") && queryParams.ContainsKey("__groupFields"))
                {
                    this.PagerDataSourceState = queryParams.GetValue<PagerDataSourceState>("__sbutotalModel");
                    this.subtotalFields = GetFields(queryParams, "__subtotalFields");
                    this.groupFields = GetFields(queryParams, "__groupFields");
                }
                // The cancel flag is checked even when the field lists are absent; a false
                // __cancel leaves the state unchanged.
                if (queryParams.ContainsKey("__cancel"))
                {
                    bool cancel = queryParams.GetValue<bool>("__cancel", false);
                    if (cancel)
                    {
                        CancelSubtotal();
                    }
                }
            }
        }

        public virtual void SetMulQueryParams(string mulDataFilter)
        {

        }

        /// <summary>
        /// 取消小计显示
        /// </summary>
        protected internal virtual void CancelSubtotal()
        {
            // Only the state is reset; groupFields and subtotalFields keep their lists.
            this.PagerDataSourceState = PagerDataSourceState.Normal;
        }

        private List<string> GetFields(IHashObject queryParams, string fields)
        {
            // Each array element becomes a string through ToString; the callers above ask only for
            // keys they have already checked with ContainsKey.
            var fieldArray = queryParams.GetValue<object[]>(fields);
            var resultFieldList = new List<string>();
            foreach (var p in fieldArray)
            {
                resultFieldList.Add(p.ToString());
            }
            return resultFieldList;
        }

        internal void SetObjectConverter(IObjectConverter objectConverter)
        {
            this.objectConverter = objectConverter;
        }

        public T ConvertToType<T>(IHashObject queryParams)
        {
            // Relies on SetObjectConverter having run on this instance; the converter turns the
            // parameter hash into an instance of T, which is then cast.
            return (T)objectConverter.ConvertObjectToType(queryParams, typeof(T));
        }

        /// <summary>
        /// 添加统计信息。
        /// </summary>
        public virtual void AddSummaryItems(SummaryItemCollection items) { }

        /// <summary>
        /// 将脚本dbItemList转化成columnsInfolist格式。
        /// </summary>
        public virtual List<ColumnsInfo> ExportList(List<ColumnsInfo> list, _ScriptDbItemList dataList)
        {
            // The default export hooks return their input unchanged; subclasses override them to
            // reshape exported columns or summaries.
            return list;
        }

        // 导出Excel
        public virtual SummaryItemCollection ExportSummaryItems(SummaryItemCollection items)
        {
            return items;
        }
    }

    /// <summary>
    /// <see cref="PagerDataSource"/> 的泛型支持类支持参数自动反序列化。
    /// </summary>
    /// <typeparam name="T">用于查询的参数类型。</typeparam>
    [Serializable]
    public abstract class PagerDataSource<T> : PagerDataSource, IPagerDataSourceGetQueryParams
        where T : new()
    {
        protected T queryParams;

        protected PagerDataSource()
        {
            // The typed parameters start as a fresh T, so GetQueryParams returns a default object
            // even before any SetQueryParams call.
            queryParams = new T();
        }

        object IPagerDataSourceGetQueryParams.GetQueryParams()
        {
            return queryParams;
        }

        /// <summary>
        /// Replaces the base handling entirely: the subtotal keys are not read here unless an
        /// override also calls the base method.
        /// </summary>
        public override void SetQueryParams(IHashObject queryParams)
        {
            this.queryParams = ConvertToType<T>(queryParams);
        }
    }
}
