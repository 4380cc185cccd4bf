/*
 * Exposes web methods that feed client-side pagers and store UI and printing settings. Pager calls
 * come in two forms: methods ending in 2 validate PagerArgs and build a new PagerInfo per request,
 * while the others look up a PagerInfo held in the session by pagerId. Either way, client-shaped
 * orders and filters are converted through the nested _Script classes into DataOrder, DataFilter
 * and DataMulFilter, a request code is recorded on the current log item, and the work is delegated
 * to PagerInfo or its data source. Configuration and printing methods forward to static stores or
 * to optional handlers, returning null or doing nothing when no handler is registered.
 */
using Galbenia.Logging;
using Galbenia.Web.Ajax;
using Galbenia.Web.Caches;
using Galbenia.Web.DataSources;
using Galbenia.Web.Common;
using Galbenia.Web.Constants;
using Galbenia.Web.Exceptions;
using Galbenia.Web.Localization;
using Galbenia.Web.Models;
using Galbenia.Web.Security;
using Galbenia.Web.UI;
using Galbenia.Web.UI.Grid.BaseInfoExpand;
using Galbenia.Web.UI.Grid.BaseInfoExpand.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;

namespace Galbenia.Web.Script
{
    public class DataService : Ajax.WebService
    {
        [WebMethod(ReadOnlySession = false)]
        public object GetPagerData2(PagerArgs pagerArgs, HashObject queryParams,
            _ScriptDataOrder[] orders, _ScriptDataFilter filter, int first, int count)
        {
            // Validation throws before any PagerInfo is built, so a missing or blank ProviderName
            // never reaches the data source.
            ArgsValiday(pagerArgs);
            DataOrder[] pagerOrders = _ScriptDataOrder.ToDataOrders(orders);

            PagerInfo pagerInfo = new PagerInfo(pagerArgs);
            // The log code is 10 when queryParams is present and 11 when it is null; InitLogItem
            // switches it to 12 if orders were sent. This overload passes null in place of a
            // multi-field filter.
            InitLogItem(pagerInfo.DataSource,
                (null == queryParams ? 11 : 10),
                queryParams, first, count, pagerOrders);

            return pagerInfo.GetPagerData((IHashObject)queryParams, pagerOrders,
                _ScriptDataFilter.ToDataFilter(filter), null, first, count);
        }

        [WebMethod(ReadOnlySession = false)]
        public object GetPartialPagerData2(PagerArgs pagerArgs, HashObject items, int first, int count)
        {
            ArgsValiday(pagerArgs);

            PagerInfo pagerInfo = new PagerInfo(pagerArgs);
            InitLogItem(pagerInfo, 20, null, 0, 0, null);

            PagerDataSource pagerDataSource = null;
            // Partial refresh needs the PagerDataSource members IsPartialRefresh and RefreshItems,
            // so any other data source type is rejected with a MessageException.
            if (!(pagerInfo.DataSource is PagerDataSource))
            {
                throw new Exceptions.MessageException("DataSource必须实现PagerDataSource类");
            }
            pagerDataSource = (PagerDataSource)pagerInfo.DataSource;

            // The flag and items are set before reading so GetItemList sees them. The finally
            // block clears the flag even when reading throws, while RefreshItems keeps the last
            // items.
            pagerDataSource.IsPartialRefresh = true;
            pagerDataSource.RefreshItems = items;
            try
            {
                // Only DbPagerDataSourceBase sources drop their cache first; other PagerDataSource
                // types read with their cache intact.
                if(pagerDataSource is DbPagerDataSourceBase)
                {
                    pagerDataSource.InvalidateCache();
                }

                HashObject result = new HashObject();
                // Items are requested from index 0 with count -1 and returned under the key
                // itemList.
                result["itemList"] = pagerDataSource.GetItemList(0, -1);
                return result;
            }
            finally
            {
                if (pagerDataSource != null)
                {
                    pagerDataSource.IsPartialRefresh = false;
                }
            }
        }

        //参数合法性验证
        private void ArgsValiday(PagerArgs args)
        {
            // Both checks throw ArgsException with a localized message and the name of the
            // offending argument. A ProviderName made only of spaces is treated as missing.
            if (args == null)
            {
                throw new ArgsException("参数不能为NULL".ToLang(), "PagerArgs");
            }
            if (string.IsNullOrWhiteSpace(args.ProviderName))
            {
                throw new ArgsException("缺少必要的参数".ToLang("PagerArgs.ProviderName"), "PagerArgs.ProviderName");
            }
        }

        [WebMethod(ReadOnlySession = true)]
        public object GetPagerSummary2(PagerArgs pagerArgs, string KeyId)
        {
            ArgsValiday(pagerArgs);

            PagerInfo pagerInfo = new PagerInfo(pagerArgs);
            InitLogItem(pagerInfo, 12, null, 0, 0, null);

            Dictionary<string, SummaryItemCollection._ScriptSummaryItem> result =
                (Dictionary<string, SummaryItemCollection._ScriptSummaryItem>)pagerInfo.GetPagerSummary();
            // Report-formula totals are read from the session under KeyId followed by
            // "ReportFormulaSummary", and each one adds or replaces a summary entry of kind Sum.
            // For example, a stored {Amount: 12.5} makes result["Amount"] a Sum item of 12.5,
            // whatever GetPagerSummary computed for Amount.
            Dictionary<string, double> reportFormulaSummaryDic = (Dictionary<string, double>)Session[KeyId + "ReportFormulaSummary"];
            if (reportFormulaSummaryDic != null)
            {
                foreach (KeyValuePair<string, double> item in reportFormulaSummaryDic)
                {
                    SummaryItemCollection._ScriptSummaryItem reportRs = new SummaryItemCollection._ScriptSummaryItem(SummaryKind.Sum, item.Value, null);
                    result[item.Key] = reportRs;
                }
            }
            // The entry is removed after merging whether or not it existed, so stored totals reach
            // only one summary response.
            Session.Remove(KeyId + "ReportFormulaSummary");
            return result;
        }

        private PagerInfo GetPagerInfo(string pagerId)
        {
            // RemoveSessionData calls the same lookup with false and handles a null result itself;
            // callers of this helper use the returned PagerInfo directly.
            return PagerExts.GetPagerInfo(Session, pagerId, true);
        }

        /// <summary>
        /// 云打印调用接口
        /// </summary>
        /// <param name="reportName">报表名称</param>
        /// <param name="printTimes">打印次数</param>
        /// <param name="exportTimes">导出次数</param>
        /// <param name="clientParams">客户端参数</param>
        [WebMethod(ReadOnlySession = true)]
        public void Printing(string reportName, int printTimes, int exportTimes, HashObject clientParams)
        {
            // With no registered printer handler, the call does nothing.
            if (CloundPrinter.PrinterWebHandler == null)
            {
                return;
            }
            PrintInfo printInfo = new PrintInfo();
            printInfo.ReportName = reportName;
            printInfo.PrintTimes = printTimes;
            printInfo.ExportTimes = exportTimes;
            printInfo.ClientParams = clientParams;
            CloundPrinter.PrinterWebHandler.Printing(printInfo);
        }

        [WebMethod(ReadOnlySession = false)]
        public int RemoveSessionData(string[] controlIds)
        {
            // Returns -1 when there is no session or no id array, and otherwise 1 after processing
            // every id, with no per-id result.
            HttpSessionState s = Session;
            if (s == null || controlIds == null)
            {
                return -1;
            }
            string sessionId = s.SessionID;
            foreach (string id in controlIds)
            {
                // An id that is itself a session key is simply removed, and none of the pager
                // cleanup below runs for it.
                if (s[id] != null)
                {
                    s.Remove(id);
                    continue;
                }

                // The table filter cache entry is keyed by session id plus control id and is
                // dropped before the pager is examined.
                string key = GalbeniaConstants.GetDataTableName(sessionId, id);
                TableFilterCache.RemoveInfo(key);

                PagerInfo pagerInfo = PagerExts.GetPagerInfo(s, id, false);
                if (pagerInfo != null)
                {
                    // CreatedCount works as a registration count: above one it is decremented and
                    // saved back, and the pager stays. For example, with CreatedCount 2 the first
                    // call leaves 1 and keeps the pager; the next call invalidates the data source
                    // cache and removes it.
                    if (pagerInfo.CreatedCount > 1)
                    {
                        pagerInfo.CreatedCount--;
                        PagerExts.SaveCache(pagerInfo, s);
                        continue;
                    }
                    pagerInfo.DataSource.InvalidateCache();
                }
                else
                {
                    // A missing PagerInfo is only logged; RemovePager still runs below.
                    HandleLostPageInfo(s, id, key);
                }
                PagerExts.RemovePager(s, id);
            }
            return 1;
        }

        private void HandleLostPageInfo(HttpSessionState session, string controlId, string key)
        {
            // The IP prefix, with its trailing space, is added only when a request is available.
            // Otherwise the null formats as empty text and the message starts with the session id.
            string ipStr = null;
            if (HttpContext.Request != null)
            {
                ipStr = WebUtils.GetIP() + " ";
            }
            string remove = "，已移除HttpContextCache中的项";
            Log.WarnFormat("{0}{1} PagerInfo已丢失：{2}，会话中项目数={3}{4}", ipStr, session.SessionID, key, session.Count, remove);
        }

        [WebMethod(ReadOnlySession = false)]
        public object GetPagerData(string pagerId, HashObject queryParams,
            _ScriptDataOrder[] orders, _ScriptDataFilter filter,
            _ScriptDataMulFilter mulfilter, int first, int count)
        {
            // Unlike GetPagerData2, the PagerInfo comes from the session and no PagerArgs
            // validation happens; the multi-field filter is converted and passed as well.
            PagerInfo pagerInfo = GetPagerInfo(pagerId);
            DataOrder[] pagerOrders = _ScriptDataOrder.ToDataOrders(orders);

            InitLogItem(pagerInfo, (null == queryParams ? 11 : 10),
                queryParams, first, count, pagerOrders);

            return pagerInfo.GetPagerData((IHashObject)queryParams, pagerOrders,
                _ScriptDataFilter.ToDataFilter(filter), _ScriptDataMulFilter.ToDataMulFilter(mulfilter), first, count);
        }

        /// <summary>
        /// 按钮 刷新时 进行清除服务端会话数据的操作
        /// </summary>
        /// <param name="pagerId"></param>
        [WebMethod(ReadOnlySession = false)]
        public void RemovePagerDataSession(string pagerId)
        {
            PagerInfo pagerInfo = GetPagerInfo(pagerId);
            pagerInfo.Invalidate();
        }

        private void InitLogItem(IPagerDataSource pagerDataSource, int requestType, HashObject queryParams,
            int first, int count, DataOrder[] orders)
        {
            // Does nothing unless the logging module is running and a log item exists for the
            // current HttpContext.
            if (!LogQueue.LogModuleStarted) { return; }
            LogItem logItem = LogQueue.GetLogItem(HttpContext);
            if (logItem == null) { return; }
            logItem.Url = pagerDataSource.PageUrl;
            logItem.RequestType = requestType;
            // Params takes the first that applies: formatted queryParams when non-empty, then
            // First/Count for code 11, then the fixed text "GetPagerData". For example, no
            // queryParams with first 0 and count 20 gives "First=0,Count=20".
            if (queryParams != null && queryParams.Count > 0)
            {
                logItem.Params = InternalUtils.FormatPageParams(queryParams);
            }
            else if (requestType == 11)
            {
                logItem.Params = string.Format("First={0},Count={1}", first, count);
            }
            else
            {
                logItem.Params = "GetPagerData";
            }
            // Any non-empty orders array turns RequestType into 12 regardless of the code passed,
            // and appends the text from GetOrderClause. The example above would become
            // "First=0,Count=20,Orders=" followed by that text.
            if (orders == null || orders.Length < 1)
            {
                return;
            }
            logItem.RequestType = 12;
            logItem.Params = logItem.Params + ",Orders=" + PagerDataSourceExtensions.GetOrderClause(orders, null, true);
        }

        private void InitLogItem(PagerInfo pagerInfo, int requestType, HashObject queryParams,
            int first, int count, DataOrder[] orders)
        {
            // Lets callers holding a PagerInfo log against its DataSource, whose PageUrl becomes
            // the log Url.
            InitLogItem(pagerInfo.DataSource, requestType, queryParams, first, count, orders);
        }

        [WebMethod(ReadOnlySession = false)]
        public object GetPartialPagerData(string pagerId, HashObject items, int first, int count)
        {
            PagerInfo pagerInfo = GetPagerInfo(pagerId);
            InitLogItem(pagerInfo, 20, null, 0, 0, null);

            PagerDataSource pagerDataSource = null;
            // Follows the same flow as GetPartialPagerData2, except the pager comes from the
            // session and a wrong data source type raises a plain Exception instead of
            // MessageException.
            if (!(pagerInfo.DataSource is PagerDataSource))
            {
                throw new Exception("pagerInfo.DataSource必须实现PagerDataSource类");
            }
            pagerDataSource = (PagerDataSource)pagerInfo.DataSource;

            pagerDataSource.IsPartialRefresh = true;
            pagerDataSource.RefreshItems = items;
            try
            {
                if (pagerDataSource is DbPagerDataSourceBase)
                {
                    pagerDataSource.InvalidateCache();
                }

                HashObject result = new HashObject();
                result["itemList"] = pagerDataSource.GetItemList(0, -1);
                return result;
            }
            finally
            {
                if (pagerDataSource != null)
                {
                    pagerDataSource.IsPartialRefresh = false;
                }
            }
        }

        [WebMethod(ReadOnlySession = false)]
        public object SetQueryState(string pagerId, object state, HashObject queryParams, bool getData, int first, int count, _ScriptDataFilter filter, _ScriptDataMulFilter mulFilter)
        {
            PagerInfo pagerInfo = GetPagerInfo(pagerId);
            // Logged with code 13 and no orders. getData, first and count are passed through
            // unchanged together with both converted filters.
            InitLogItem(pagerInfo, 13, queryParams, first, count, null);
            return pagerInfo.SetQueryState(state, queryParams, getData, first, count, _ScriptDataFilter.ToDataFilter(filter), _ScriptDataMulFilter.ToDataMulFilter(mulFilter));
        }

        [WebMethod(ReadOnlySession = true)]
        public object GetPagerSummary(string pagerId, string KeyId)
        {
            PagerInfo pagerInfo = GetPagerInfo(pagerId);
            InitLogItem(pagerInfo, 12, null, 0, 0, null);

            Dictionary<string, SummaryItemCollection._ScriptSummaryItem> result =
                (Dictionary<string, SummaryItemCollection._ScriptSummaryItem>)pagerInfo.GetPagerSummary();
            // Uses the same session merge and one-time removal as GetPagerSummary2.
            Dictionary<string, double> reportFormulaSummaryDic = (Dictionary<string, double>)Session[KeyId + "ReportFormulaSummary"];
            if (reportFormulaSummaryDic != null)
            {
                foreach (KeyValuePair<string, double> item in reportFormulaSummaryDic)
                {
                    SummaryItemCollection._ScriptSummaryItem reportRs = new SummaryItemCollection._ScriptSummaryItem(SummaryKind.Sum, item.Value, null);
                    result[item.Key] = reportRs;
                }
            }
            Session.Remove(KeyId + "ReportFormulaSummary");
            return result;
        }

        [WebMethod(ReadOnlySession = false)]
        public object GetRealPagerSize(string pagerId)
        {
            PagerInfo pagerInfo = GetPagerInfo(pagerId);
            // With no queryParams and a code other than 11, the log Params become "GetPagerData"
            // here and in GetPagerPreloadItems.
            InitLogItem(pagerInfo, 99, null, 0, 0, null);
            return pagerInfo.GetRealPagerSize();
        }

        [WebMethod(ReadOnlySession = false)]
        public object GetPagerPreloadItems(string pagerId, string fields)
        {
            PagerInfo pagerInfo = GetPagerInfo(pagerId);
            InitLogItem(pagerInfo, 100, null, 0, 0, null);

            return pagerInfo.GetPagerPreloadItems(fields);
        }

        [WebMethod(ReadOnlySession = true)]
        public void SaveFormConfig(string formId, HashObject data)
        {
            UI.FormConfig.SaveData(formId, data);
        }

        [WebMethod(ReadOnlySession = true)]
        public void SaveGridConfig(string gridId, UI.GridConfigData data)
        {
            UI.GridConfig.SaveData(gridId, data);
        }

        [WebMethod(ReadOnlySession = true)]
        public IHashObject GetBaseInfoExpand(Dictionary<string, BaseInfoExpandEntity> entity)
        {
            // Returns null when Settings has no base-info expansion provider configured.
            if (Settings.IGetBaseInfoExpand != null)
            {
                return Settings.IGetBaseInfoExpand.GetBaseInfoExpand(entity);
            }

            return null;
        }

        [WebMethod(ReadOnlySession = true)]
        public void SavePanelConfig(string panelId, UI.PanelConfigStoreDto data)
        {
            UI.PanelConfigStore.SaveData(panelId, data);
        }

        [WebMethod(ReadOnlySession = true)]
        public void SaveCustomConfig(string key, HashObject data)
        {
            // Uses the same FormConfig store as SaveFormConfig, so custom keys and form ids share
            // one key space; GetCustomConfig reads them back.
            UI.FormConfig.SaveData(key, data);
        }

        /// <summary>
        /// 自定义页面配置信息获取
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        [WebMethod(ReadOnlySession = true)]
        public HashObject GetCustomConfig(string key)
        {
            return UI.FormConfig.LoadData(key);
        }

        [WebMethod(ReadOnlySession = true)]
        public void SaveMenuConfig(string menuId, HashObject data)
        {
            UI.MenuConfig.SaveData(menuId, data);
        }

        [WebMethod(ReadOnlySession = true)]
        public void SaveCorrelativeActionConfig(HashObject data)
        {
            Script.UI.CorrelativeActionConfig.SaveData(data);
        }

        /// <summary>用于保存选择器配置
        /// </summary>
        /// <param name="data"></param>
        [WebMethod(ReadOnlySession = true)]
        public void SaveSelectorConfig(HashObject data)
        {
            UI.SelectorConfig.SaveData(data);
        }

        /// <summary>用于移除选择器配置
        /// </summary>
        /// <param name="elementId"></param>
        [WebMethod(ReadOnlySession = true)]
        public void RemoveSelectorConfig(string elementId)
        {
            UI.SelectorConfig.RemoveData(elementId);
        }

        /// <summary>
        /// 获取报表设计器初始化数据
        /// </summary>
        /// <returns></returns>
        [WebMethod(ReadOnlySession = true)]
        public object GetReportInitData()
        {
            string reportPath = string.Empty;
            // The session id is passed as the report path; with no session, an empty string is
            // passed.
            if (Session != null)
            {
                reportPath = Session.SessionID;
            }

            return Galbenia.Web.Script.Actions.Report.GetInitData(reportPath);
        }

        /// <summary>
        /// 获取云打印信息
        /// </summary>
        /// <param name="reportName"></param>
        /// <returns></returns>
        [WebMethod(ReadOnlySession = true)]
        public PrintInfo GetCloundPrintInfo(string reportName)
        {
            // Each cloud printing method returns null when its handler is not registered, so a
            // null reply means no handler is available.
            if (CloundPrinter.PrinterWebHandler == null)
            {
                return null;
            }

            return CloundPrinter.PrinterWebHandler.GetPrintInfo(reportName);
        }

        /// <summary>
        /// 获取新云打印信息
        /// </summary>
        /// <returns></returns>
        [WebMethod(ReadOnlySession = true)]
        public CloudPrinterInfo GetCloudPrinterInfo()
        {
            // This and the next three methods use NewCloudPrinter.CloudPrinterHandler, which is
            // separate from the CloundPrinter handler used by Printing and GetCloundPrintInfo.
            if (NewCloudPrinter.CloudPrinterHandler == null)
            {
                return null;
            }

            return NewCloudPrinter.CloudPrinterHandler.GetCloudPrinterInfo();
        }

        /// <summary>
        /// 获取打印客户端信息
        /// </summary>
        /// <returns></returns>
        [WebMethod(ReadOnlySession = true)]
        public List<PrintClient> GetPrintClients()
        {
            if (NewCloudPrinter.CloudPrinterHandler == null)
            {
                return null;
            }
            return NewCloudPrinter.CloudPrinterHandler.GetPrintClients();
        }

        /// <summary>
        /// 获取打印格式
        /// </summary>
        /// <param name="productType">打印类型</param>
        /// <returns></returns>
        [WebMethod(ReadOnlySession = true)]
        public List<PrintStyle> GetPrintStyles(string reportName, StyleFomatType styleFomatType, ProductType productType)
        {
            if (NewCloudPrinter.CloudPrinterHandler == null)
            {
                return null;
            }

            // Only ReportName is set on the CloudPrinterInfo handed to the handler.
            CloudPrinterInfo printInfo = new CloudPrinterInfo() { ReportName = reportName };
            return NewCloudPrinter.CloudPrinterHandler.GetPrintStyles(printInfo, styleFomatType, productType);
        }

        /// <summary>
        /// 获取授权码
        /// </summary>
        /// <returns></returns>
        [WebMethod(ReadOnlySession = true)]
        public string GetAccessCode()
        {
            if (NewCloudPrinter.CloudPrinterHandler == null)
            {
                return null;
            }

            return NewCloudPrinter.CloudPrinterHandler.GetAccessCode();
        }
        // _ScriptDataOrder
        public sealed class _ScriptDataOrder
        {
            /// <summary>
            /// The public lower-case fields are filled from the request and copied one to one into
            /// DataOrder.
            /// </summary>
            public string dataField;
            public bool ascending;
            public bool baseinfoexpand;
            public bool reportformlula;

            internal static DataOrder[] ToDataOrders(_ScriptDataOrder[] orders)
            {
                // Null stays null. Otherwise the result has the same length and order as the
                // input, so sort priority is kept.
                if (orders == null)
                {
                    return null;
                }

                DataOrder[] dataOrders = new DataOrder[orders.Length];
                for (int i = 0; i < orders.Length; ++i)
                {
                    _ScriptDataOrder order = orders[i];
                    dataOrders[i] = new DataOrder(order.dataField, order.ascending, order.baseinfoexpand, order.reportformlula);
                }

                return dataOrders;
            }
        }

        // _ScriptDataFilter
        public sealed class _ScriptDataFilter
        {
            public _ScriptDataFilterItem[] items;
            public sealed class _ScriptDataFilterItem
            {
                public string dataField;
                public string value;
                public DataFilterType type;
                public string value1;
                public string value2;
                public IList nullFieldList;
                public IList notNullFieldList;
            }

            public bool append;

            internal static DataFilter ToDataFilter(_ScriptDataFilter filter)
            {
                // A null filter gives null. A filter with null items still produces a DataFilter
                // carrying null items and the append flag.
                if (filter == null)
                {
                    return null;
                }
                DataFilterItem[] dataFilterItems = null;
                if (filter.items != null)
                {
                    dataFilterItems = new DataFilterItem[filter.items.Length];
                    for (int i = 0; i < dataFilterItems.Length; ++i)
                    {
                        _ScriptDataFilterItem item = filter.items[i];
                        dataFilterItems[i] = new DataFilterItem(item.dataField, item.value, item.type, item.value1, item.value2, item.nullFieldList, item.notNullFieldList);
                    }
                }
                return new DataFilter(dataFilterItems, filter.append);
            }
        }

        // _ScriptDataMulFilter
        public sealed class _ScriptDataMulFilter
        {
            public _ScriptDataMulFilterGroup[] groups;

            public sealed class _ScriptDataMulFilterGroup
            {
                public _ScriptDataMulFilterItem[] items;

                public MulFilterTypeEnum Type { get; set; }

                public sealed class _ScriptDataMulFilterItem
                {
                    public string dataField;
                    public string value;
                    public string dataType;
                    public int operatorType;
                    public MulFilterTypeEnum andor;
                }
            }

            internal static DataMulFilter ToDataMulFilter(_ScriptDataMulFilter filter)
            {
                // Mirrors ToDataFilter one level deeper: each group keeps its Type, a group with
                // null items becomes a DataMulFilterGroup with null items, and null groups give a
                // DataMulFilter with null groups.
                if (filter == null)
                {
                    return null;
                }
                DataMulFilterGroup[] filterGroup = null;
                if (filter.groups != null)
                {
                    filterGroup = new DataMulFilterGroup[filter.groups.Length];
                    for (int i = 0; i < filterGroup.Length; ++i)
                    {
                        _ScriptDataMulFilterGroup itemGroup = filter.groups[i];
                        DataMulFilterItem[] dataMulFilterItems = null;
                        if (itemGroup.items != null)
                        {
                            dataMulFilterItems = new DataMulFilterItem[itemGroup.items.Length];
                            for (int j = 0; j < dataMulFilterItems.Length; ++j)
                            {
                                _ScriptDataMulFilterGroup._ScriptDataMulFilterItem item = itemGroup.items[j];
                                dataMulFilterItems[j] = new DataMulFilterItem(item.dataField, item.value, item.dataType, item.operatorType, item.andor);
                            }
                        }
                        filterGroup[i] = new DataMulFilterGroup(itemGroup.Type, dataMulFilterItems);
                    }
                }
                return new DataMulFilter(filterGroup);
            }
        }
    }
}
