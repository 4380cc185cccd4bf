/*
 * Exposes the print web handler, which is resolved through App.ResolveDefault on every read of the
 * property and never cached here. Defines PrintInfo, a data holder for one report print request:
 * its URL, token, name, print and export counts, and client parameters.
 */
using Galbenia.Web.Common;
using Galbenia.Web.Script;
using System.Security.Cryptography;

/*2020-4-24*/
namespace Galbenia.Web.Common
{
    public static class CloundPrinter
    {
        public static IPrinterWebHandler PrinterWebHandler { get { return App.ResolveDefault<IPrinterWebHandler>(); } }
    }
    public class PrintInfo
    {
        /// <summary>
        /// 报表URL
        /// </summary>
        public string ReportUrl { get; set; }

        /// <summary>
        /// 打印口令
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// 报表名称
        /// </summary>
        public string ReportName { get; set; }

        /// <summary>
        /// 打印数量
        /// </summary>
        public int PrintTimes { get; set; }

        /// <summary>
        /// 导出数量
        /// </summary>
        public int ExportTimes { get; set; }

        /// <summary>
        /// 客户端参数
        /// </summary>
        public HashObject ClientParams { get; set; }
    }
}
