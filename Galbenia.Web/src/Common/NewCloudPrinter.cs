/*
 * Holds the cloud printer handler in a static property and defines plain data types for cloud
 * service access, print clients and print styles. Register rejects null, stores the handler and
 * switches PrinterSettings.CPrintUseClound on. Assigning CloudPrinterHandler directly leaves that
 * flag unchanged.
 */
using Galbenia.Web.Printer;
using Galbenia.Web.Script;
using System;

/*2020-6-17*/
namespace Galbenia.Web.Common
{
    public class NewCloudPrinter
    {
        public static ICloudPrinterHandler CloudPrinterHandler { get; set; }

        /// <summary>
        /// 注册云打印处理器
        /// </summary>
        public static void Register(ICloudPrinterHandler handler)
        {
            if (handler == null)
            {
                throw new Exception("注册CloudPrinterHandler过滤器不能为null");
            }
            CloudPrinterHandler = handler;
            PrinterSettings.CPrintUseClound = true;
        }
    }
    public class CloudPrinterInfo
    {
        public string ServiceUrl { get; set; }
        public string AccessToken { get; set; }
        public string ReportName { get; set; }
    }

    public class PrintClient
    {
        public string ClientToken { get; set; }
        public string ClientTagName { get; set; }
        public System.Collections.Generic.List<string> PrinterNames { get; set; }

    }
    public class PrintStyle
    {
        public string TemplateName { get; set; }
        public string StyleName { get; set; }
        public StyleFomatType StyleFomatType { get; set; }
    }
}
