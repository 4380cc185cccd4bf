/*
 * Carries the identifiers, display flags, per-column details and a free-form state object for one
 * pager request, plus an extension method that checks the required identifiers before the request
 * is used. The class is serializable, and ColumnData starts as an empty dictionary, so callers can
 * add entries without a null check.
 */
using Galbenia.Web.Script.UI;
using System;
using System.Collections.Generic;

namespace Galbenia.Web.DataSources
{
    /// <summary>
    /// Pager参数类
    /// </summary>
    [Serializable]
    public class PagerArgs
    {
        /// <summary>
        /// 唯一标识
        /// </summary>
        public String UID { get; set; }

        /// <summary>
        /// 唯一标识
        /// </summary>
        public String PagerID { get; set; }

        /// <summary>
        /// ProviderName
        /// </summary>
        public String ProviderName { get; set; }

        /// <summary>
        /// 展开行信息ID
        /// </summary>
        public string GridExpandInfoId { get; set; }

        /// <summary>
        /// 是否启用主界面信息展开
        /// </summary>
        public bool ShowBaseInfoExpand { get; set; }

        /// <summary>
        /// 透视图是否启用行分析
        /// </summary>
        public bool HasReportFormula { get; set; }

        /// <summary>
        /// ColumnData
        /// </summary>
        public Dictionary<string, ColumnDetail> ColumnData { get; set; } = new Dictionary<string, ColumnDetail>();

        /// <summary>
        /// 状态
        /// </summary>
        public object State { get; set; }
    }

    /// <summary>
    /// PagerArgsExtensions
    /// </summary>
    public static class PagerArgsExtensions
    {
        /// <summary>
        /// 验证
        /// </summary>
        /// <param name="args"></param>
        public static void Validay(this PagerArgs args)
        {
            // The checks run in order and stop at the first failure, so a null args throws before
            // any property is read.
            if (args == null) { throw new ArgumentNullException("args"); }
            if (string.IsNullOrEmpty(args.PagerID))
            {
                throw new ArgumentNullException("pagerId");
            }
            // An empty UID is reported under the parameter name "SessionID", not "UID".
            if (string.IsNullOrEmpty(args.UID))
            {
                throw new ArgumentNullException("SessionID");
            }
            if (string.IsNullOrEmpty(args.PagerID))
            {
                throw new ArgumentNullException("PagerID");
            }
        }
    }
}
