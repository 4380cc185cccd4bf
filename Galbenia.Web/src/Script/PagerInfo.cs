/*
 * Wraps one grid pager's IPagerDataSource, built either from a user id and pager id or rebuilt
 * from client PagerArgs by resolving a registered data source by provider name.
 * PagerExts.SaveCache stores instances in session state or the memory cache, and GetPagerInfo
 * reads them back. A request goes through the public-facing GetPagerData or SetQueryState, which
 * push query parameters, orders, filters and state into the source. Both then call the private
 * GetPagerData(first, count, ...). That method builds a HashObject whose keys depend on which
 * pager interfaces the source implements. The summary, real-count and preload methods read from
 * the same source. The only per-instance state is the source and the cached reflection lookup of
 * its SetQueryParams method.
 */
using System;
using Galbenia.Web.DataSources;
using Galbenia.Web.UI;
using System.Reflection;
using Galbenia.Web.Utils;
using System.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Models;
using Galbenia.Web.Ajax.Serialization;
using Galbenia.Web.Validation;
using Galbenia.Web.Common.Database;
using Galbenia.Extensions;
using Galbenia.Web.Caches;

namespace Galbenia.Web.Script
{
    [Serializable]
    public class PagerInfo
    {
        #region 字段
        IPagerDataSource dataSource;
        /// <summary>
        /// Filled lazily by InvokeSetQueryParams on the first call for a source that is not a
        /// PagerDataSource. They are reused afterwards, since dataSource never changes after
        /// construction.
        /// </summary>
        MethodInfo setQueryParamsMethod;
        ParameterInfo setQueryParamsMethodParameter;
        /// <summary>
        /// Name of the public method looked up by reflection on the data source's runtime type.
        /// </summary>
        const string cMethodName = "SetQueryParams";
        #endregion

        /// <summary>
        /// SaveCache builds the storage key from this value. The PagerArgs constructor does not set
        /// it or PagerId; it sets them only on the data source.
        /// </summary>
        public string UserIdentifierID { get; set; }
        public string PagerId { get; set; }

        internal IPagerDataSource DataSource
        {
            get { return dataSource; }
        }
        public int CreatedCount = 1;
        /// <summary>
        /// Both the user identifier and the pager id are passed on to the data source so it can key
        /// its state by them.
        /// </summary>
        internal PagerInfo(string userIdentifierID,string pagerId, IPagerDataSource dataSource)
        {
            // An empty pagerId is rejected like a null one.
            if (string.IsNullOrEmpty(pagerId))
            {
                throw new ArgumentNullException("pagerId");
            }
            if (dataSource == null)
            {
                throw new ArgumentNullException("dataSource");
            }

            this.UserIdentifierID = userIdentifierID;
            this.PagerId = pagerId;
            // The source receives the same identifiers before it is stored.
            dataSource.UserIdentifier = userIdentifierID;
            dataSource.PagerId = pagerId;
            this.dataSource = dataSource;
        }
        /// <summary>
        /// Recreates the data source by provider name from the client's pager arguments, and copies
        /// expansion and formula flags onto it.
        /// </summary>
        internal PagerInfo(PagerArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            if (string.IsNullOrEmpty(args.PagerID))
            {
                throw new ArgumentNullException("pagerId");

            }
            if (string.IsNullOrEmpty(args.ProviderName))
            {
                throw new ArgumentNullException("ProviderName");
            }
            if (string.IsNullOrEmpty(args.PagerID))
            {
                throw new ArgumentNullException("PagerID");
            }

            // The provider name selects a named service registration; null means nothing is
            // registered under that name.
            dataSource = App.GetServiceDefault<IPagerDataSource>(args.ProviderName);
            if (dataSource == null)
            {
                throw new InvalidOperationException("获取Pager失败。请刷新报表重试！");
            }
            // The client's UID becomes the source's user identifier, and the expansion, formula
            // and column settings are copied over as sent.
            dataSource.UserIdentifier = args.UID;
            dataSource.PagerId = args.PagerID;
            dataSource.GridExpandInfoId = args.GridExpandInfoId;
            dataSource.ShowBaseInfoExpand = args.ShowBaseInfoExpand;
            dataSource.HasReportFormula = args.HasReportFormula;
            dataSource.ColumnData = args.ColumnData;
        }

        internal void Invalidate()
        {
            // Drops the data source's cached data; the pager itself keeps no rows.
            dataSource.InvalidateCache();
        }

        internal object GetPagerData(IHashObject queryParams, DataOrder[] orders
            , DataFilter filter, DataMulFilter mulFilter, int first, int count)
        {
            // Outside an HTTP request IsReporting is not touched, so the source keeps whatever
            // value it already had.
            var context = HttpContext.Current;
            if (context != null)
            {
                // Requests with the "Indy Library" user agent, or with __IsReporting in the query
                // parameters, count as reporting. The __IsReporting flag also discards the query
                // parameters, so no new query is set.
                dataSource.IsReporting = (context.Request.UserAgent ?? string.Empty).IndexOf("Indy Library", StringComparison.OrdinalIgnoreCase) >= 0;
                if (queryParams != null && queryParams.GetValue("__IsReporting", false))
                {
                    dataSource.IsReporting = true;
                    queryParams = null;
                }
            }

            // Computed after the __IsReporting check may have cleared queryParams. A reporting
            // call flagged that way therefore reuses the query already set on the source.
            bool hasQueryParams = queryParams != null;
            if (hasQueryParams)
            {
                InvokeSetQueryParams(queryParams);
            }

            // Orders are applied only when sent, so a null leaves the source's previous order in
            // place. The filter pair is passed on every call, nulls included.
            if (orders != null && dataSource is IPagerDataSort)
                ((IPagerDataSort)dataSource).SetOrders(orders);

            if (dataSource is IPagerDataFilter)
                ((IPagerDataFilter)dataSource).SetFilter(filter, mulFilter);

            // Column expands are returned when new query parameters arrive and the source supports
            // expansion, or on every page if the source asks for that.
            bool needColumnExpand = (hasQueryParams && (dataSource is IPagerDataColumnExpand || dataSource is IPagerDataColumnExpands))
                || dataSource is IPagerDataColumnExpandOnEveryPage;

            object result = GetPagerData(first, count, needColumnExpand, hasQueryParams);

            if (dataSource.IsReporting && hasQueryParams)
            {

                // After a reporting query the cache is dropped, unless a DB source says it does
                // not need to requery.
                if (!(dataSource is DbPagerDataSourceBase) || (dataSource as DbPagerDataSourceBase).NeedRequeryWhenReporting)
                {
                    dataSource.InvalidateCache();
                }
            }
            return result;
        }

        internal object SetQueryState(object state, IHashObject queryParams, bool getData, int first, int count, DataFilter filter, DataMulFilter mulFilter)
        {
            // A non-null state is only accepted by IPagerDataState sources; any other source
            // throws here before anything else changes.
            if (state != null)
            {
                var s = dataSource as IPagerDataState;
                if (s == null)
                    throw new InvalidOperationException(dataSource.GetType().FullName + " 没有实现接口 IPagerDataState");
                s.SetState(state);
            }

            bool needColumnExpand = false;
            bool needQuery = false;
            // The two flags are read only when the state is an IHashObject. A state of any other
            // type, or no state, leaves both false, so no column expands, query state or size info
            // are returned.
            if (state is IHashObject)
            {
                needColumnExpand = queryParams != null && queryParams.GetValue<bool>("__NeedColumnExpand");
                needQuery = queryParams != null && queryParams.GetValue<bool>("__NeedQuery");
            }

            // A filter or multi-filter sent with the state is applied.
            if ((filter != null || mulFilter != null) && dataSource is IPagerDataFilter)
                ((IPagerDataFilter)dataSource).SetFilter(filter, mulFilter);

            // Query parameters are applied after the state and filter have been set on the source.
            if (queryParams != null)
            {
                InvokeSetQueryParams(queryParams);
            }

            // With getData false the source is still updated, but the caller receives null.
            if (!getData)
                return null;


            return GetPagerData(first, count, needColumnExpand, needQuery);
        }

        /// <summary>
        /// Example: count -1 on a source without show-all that holds 250 rows gives GetItemCount()
        /// = 250, then GetItemList(0, 250). With a negative count the first argument is ignored and
        /// paging starts at 0.
        /// </summary>
        private object GetPagerData(int first, int count, bool hasColumnExpand, bool needQuery)
        {
            object itemList;
            int itemCount;
            // A negative count means "all rows". Sources that support show-all get (0, -1). Others
            // are counted first and then asked for exactly that many rows.
            if (count >= 0)
            {
                // For a normal page the list is fetched before the count; in the non-show-all
                // branch the count comes first because it sizes the request.
                itemList = dataSource.GetItemList(first, count);
                itemCount = dataSource.GetItemCount();
            }
            else
            {
                if (dataSource is IPagerDataSourceSupportsShowAll)
                {
                    itemList = dataSource.GetItemList(0, -1);
                    itemCount = dataSource.GetItemCount();
                }
                else
                {
                    itemCount = dataSource.GetItemCount();

                    itemList = dataSource.GetItemList(0, itemCount);

                }
            }

            // itemList and itemCount are always present; every other key below is added only when
            // its condition holds.
            HashObject result = new HashObject();
            result["itemList"] = itemList;
            result["itemCount"] = itemCount;

            if (hasColumnExpand)
            {
                object columnExpands = dataSource.GetDataSourceColumnExpands();
                if (columnExpands != null)
                    result["columnExpands"] = columnExpands;
            }

            // Uses the static helper, which returns the merge collection's data for an
            // IPagerDataCellMerge source.
            if (dataSource is IPagerDataCellMerge)
                result["cellMergeItems"] = GetDataSourceCellMergeItems(dataSource);

            //得到查询信息
            if (needQuery && dataSource is IPagerDataSourceGetQueryState)
            {
                result["queryState"] = ((IPagerDataSourceGetQueryState)dataSource).GetQueryState();
            }

            if (needQuery && dataSource is IDressGridPagerData)
            {
                result["sizeInfoList"] = ((IDressGridPagerData)dataSource).GetSizeInfoList();
            }

            // A negative page index means the source does not choose a page, so the key is left
            // out.
            if (dataSource is IPagerDataSourceGetPageIndex)
            {
                int pageIndex = ((IPagerDataSourceGetPageIndex)dataSource).GetPageIndex();
                if (pageIndex >= 0)
                {
                    result["pageIndex"] = pageIndex;
                }
            }

            // In reporting mode the detail totals are included. Non-null items with both a value
            // and a field become text entries.
            if (dataSource.IsReporting)
            {
                SummaryItemCollection summaryItems = new SummaryItemCollection();
                if (dataSource is IPagerDataSummary)
                    ((IPagerDataSummary)dataSource).AddSummaryItems(summaryItems);
                if (dataSource is IPagerDataCalcSummary)
                    ((IPagerDataCalcSummary)dataSource).CalcSummaryItems(summaryItems);
                IHashObjectList list = new HashObjectList();

                // Example: an item with DataField "amount" and Value 12.5 becomes { dataFiled:
                // "amount", sumText: "12.5" }. Items with a null Value or DataField are skipped,
                // and the list may end up empty but is still set.
                if (summaryItems.Count > 0)
                {
                    foreach (SummaryItem item in summaryItems)
                    {
                        HashObject summaryObject = new HashObject();
                        if (item != null && item.Value != null && item.DataField != null)
                        {
                            summaryObject["dataFiled"] = item.DataField;
                            summaryObject["sumText"] = item.Value.ToString();
                            list.Add(summaryObject);
                        }
                    }
                }
                //添加明细的合计
                result["detailSumTexts"] = list;
            }

            return result;
        }

        /// <summary>
        /// Static and typed as object so it can be called with any source; it returns null when the
        /// source does not implement IPagerDataCellMerge.
        /// </summary>
        internal static object GetDataSourceCellMergeItems(object dataSource)
        {
            if (dataSource is IPagerDataCellMerge)
            {
                CellMergeItemCollection mergeItems = new CellMergeItemCollection();
                ((IPagerDataCellMerge)dataSource).AddCellMergeItems(mergeItems);
                return mergeItems.Data;
            }
            return null;
        }

        private void InvokeSetQueryParams(IHashObject queryParams)
        {
            // A new serializer is created on every call and handed to the converter.
            JavaScriptSerializer serializer = JavaScriptSerializer.CreateInstance();
            // PagerDataSource takes the converter and the raw parameters directly. Any other
            // source needs a public one-argument SetQueryParams method, found by reflection and
            // cached.
            if (dataSource is PagerDataSource)
            {
                PagerDataSource ds = (PagerDataSource)dataSource;
                ds.SetObjectConverter(
                    new ParamsConverter(serializer, "queryParams")
                    );
                ds.SetQueryParams(queryParams);
                return;
            }
            // The lookup runs only on the first call for this instance.
            if (setQueryParamsMethod == null)
            {
                var method = dataSource.GetType().GetMethod(cMethodName);
                if (method == null)
                {
                    // ThrowErrorFormat always throws, so a missing method or a wrong parameter
                    // count never reaches the cache assignment. The message carries the source's
                    // full type name.
                    ThrowErrorFormat("要求有public方法“{0}”", cMethodName);
                }

                var ps = method.GetParameters();
                if (ps.Length != 1)
                {
                    ThrowErrorFormat("的方法“{0}”参数个数要求是 1，现在是 {1}", cMethodName, ps.Length);
                }
                setQueryParamsMethodParameter = ps[0];
                setQueryParamsMethod = method;
            }
            // The parameter's own name is used in validation messages.
            object value = new ParamsConverter(serializer, setQueryParamsMethodParameter.Name)
                .ConvertObjectToType(queryParams, setQueryParamsMethodParameter.ParameterType);
            // The converted value is typed to the method's declared parameter type, so the source
            // receives its own parameter class rather than the raw hash.
            object[] parameters = new object[] { value };
            try
            {
                setQueryParamsMethod.Invoke(dataSource, parameters);
            }
            catch (Exception ex)
            {
                // Reflection wraps exceptions from the invoked method, so the inner exception is
                // rethrown to keep the original error visible.
                throw ex.InnerException != null ? ex.InnerException : ex;
            }
        }
        /// <summary>
        /// 得到分页器的合计信息。
        /// </summary>
        internal object GetPagerSummary2()
        {
            // Summaries are collected in a fixed order: declared items, then internal items, then
            // calculated values, which can work on the items added before them.
            if (!(dataSource is IPagerDataSummary))
            {
                ThrowErrorFormat("没有实现 IPagerDataSummary 接口");
            }
            SummaryItemCollection result = new SummaryItemCollection();
            ((IPagerDataSummary)dataSource).AddSummaryItems(result);

            if (dataSource is IPagerDataInternalSummary)
            {
                ((IPagerDataInternalSummary)dataSource).AddSummaryItems(result);
            }

            if (dataSource is IPagerDataCalcSummary)
                ((IPagerDataCalcSummary)dataSource).CalcSummaryItems(result);

            return result.Data;
        }

        /// <summary>
        /// Runs the same three steps in the same order as GetPagerSummary2 and returns the
        /// collection's data.
        /// </summary>
        internal object GetPagerSummary()
        {
            if (!(dataSource is IPagerDataSummary))
            {
                ThrowErrorFormat("没有实现 IPagerDataSummary 接口");
            }
            SummaryItemCollection result = new SummaryItemCollection();

            ((IPagerDataSummary)dataSource).AddSummaryItems(result);

            if (dataSource is IPagerDataInternalSummary)
            {
                ((IPagerDataInternalSummary)dataSource).AddSummaryItems(result);
            }

            if (dataSource is IPagerDataCalcSummary)
                ((IPagerDataCalcSummary)dataSource).CalcSummaryItems(result);


            return result.Data;
        }
        /// <summary>
        /// 获取真实总数（用多线程不更新总数）
        /// </summary>
        internal int GetRealPagerSize()
        {
            // The flag is left set on the source after this call, so later counts on the same
            // source also run with it.
            dataSource.RealRowItemCount = true;
            return dataSource.GetItemCount();
        }

        private void ThrowErrorFormat(string format, params Object[] args)
        {

            ThrowError(string.Format(format, args));
        }
        private void ThrowError(string error)
        {
            // The error text is appended after the source's full type name in quotes, giving one
            // message for every pager failure raised here.
            throw new Exception("分页数据源“" + dataSource.GetType().FullName + "”" + error);

        }

        /// <summary>
        /// The comma-free fields string is passed unchanged to the source's GetPreloadItems;
        /// sources that are not DbPagerDataSourceBase throw first.
        /// </summary>
        internal object GetPagerPreloadItems(string fields)
        {
            if (!(dataSource is DbPagerDataSourceBase))
            {
                ThrowErrorFormat("必须是 DbPagerDataSource 类型");
            }

            return ((DbPagerDataSource)dataSource).GetPreloadItems(fields);
        }
    }
}
