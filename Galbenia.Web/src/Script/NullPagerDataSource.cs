/*
 * Implements IPagerDataSource with no data: string properties default to empty text, ColumnData to
 * an empty dictionary, counts are zero and reads return new empty results. Its flags are plain
 * auto-properties that default to false.
 */
using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Entity;
using Galbenia.Web.Models;
using Galbenia.Web.Common;
using Galbenia.Web.UI.Grid.BaseInfoExpand;

namespace Galbenia.Web.Script
{
    /// <summary>
    /// DataService.GetPagerXXX()使用Newtonsoft框架序列化数据源，NullPagerDataSource供序列化使用
    /// </summary>
    public class NullPagerDataSource : IPagerDataSource
    {
        public string GridExpandInfoId { get; set; } = "";
        public string PagerId { get; set; } = "";
        public string PageUrl { get; set; } = "";

        public string UserIdentifier
        {
            get;
            set;
        } = "";
        public Dictionary<string, Script.UI.ColumnDetail> ColumnData { get; set; } = new Dictionary<string, Script.UI.ColumnDetail>();

        /// <summary>
        /// Ignores both arguments and returns a new empty list on every call; ExportSummaryItems
        /// likewise returns a new empty collection.
        /// </summary>
        public List<ColumnsInfo> ExportList(List<ColumnsInfo> list, _ScriptDbItemList dataList)
        {
            return new List<ColumnsInfo>();
        }

        public SummaryItemCollection ExportSummaryItems(SummaryItemCollection items)
        {
            return new SummaryItemCollection();
        }

        public bool HasReportFormula { get; set; }

        public int GetItemCount()
        {
            return 0;
        }

        /// <summary>
        /// Returns a new empty DataTable whatever range is asked for, consistent with GetItemCount
        /// returning zero.
        /// </summary>
        public object GetItemList(int first, int count)
        {
            return new DataTable();
        }

        public bool IsReporting
        {
            get;
            set;
        }

        /// <summary>
        /// There is no cache, so invalidation does nothing.
        /// </summary>
        public void InvalidateCache() { }

        public bool RealRowItemCount
        {
            get;
            set;
        }

        /// <summary>
        /// 是否进行基信息公式的扩展
        /// </summary>
        public bool ShowBaseInfoExpand { get;set; }
    }
}
