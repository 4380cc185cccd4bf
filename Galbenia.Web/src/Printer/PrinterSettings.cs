/*
 * Holds process-wide print settings in static fields and copies every property write into one
 * shared hash that is handed out for the client. The static constructor fills report type,
 * required version and data folder name from app settings once per AppDomain. The product name and
 * direct-print flag arrive only through RereshPrinterConfig. Properties with public setters start
 * from their field defaults, and those defaults reach the hash only after a setter runs.
 */
using Galbenia.Configuration;
using Galbenia.Web.ApplicationConfig;
using Galbenia.Web.Script;
using Galbenia.Web.Script.Actions;
using System;
using System.Text;

namespace Galbenia.Web.Printer
{
    /// <summary>
    /// 打印配置
    /// </summary>
    public static class PrinterSettings
    {
        /// <summary>
        /// Keys here match the property names, and an entry appears only once its setter has run.
        /// For example, AllPrintUseService reads true from the getter but has no hash entry until
        /// it is assigned.
        /// </summary>
        static readonly IHashObject clientOutput = new HashObject();

        static string printProductName;
        static ReportPrintType reportPrintType;
        static string requiredCPrintVersion;
        static string cprintDataDirName;
        static bool cprintExecuteDirectPreview = false;
        static bool allPrintUseService = true;
        static bool cPrintUseClound = false;
        static string cloudPrintAppName = null;

        /// <summary>
        /// Assigns through the properties rather than the fields so that each value is also written
        /// to the client hash.
        /// </summary>
        static PrinterSettings()
        {
            ReportPrintType = getReportPrintType();
            RequiredCPrintVersion = getReportPrintVersion();
            CPrintDataDirName = getCPrintDataDirName();
        }

        /// <summary>
        /// 重新刷新打印机Config配置
        /// </summary>
        public static void RereshPrinterConfig()
        {
            // Reads from GalbeniaConfig, not AppSettings, and falls back to "" and false. Until
            // this runs, PrintProductName is null and neither key exists in the client hash.
            PrintProductName = GalbeniaConfig.GetConfig("SysConfig.PrinterConfig.PrintProductName", "");
            CPrintExecuteDirectPrint = GalbeniaConfig.GetConfig("SysConfig.PrinterConfig.DirectPrint", false);
        }

        /// <summary>
        /// Returns the live shared instance, so anything a caller writes into it is seen by every
        /// later caller.
        /// </summary>
        internal static IHashObject GetPrinterClientSettings()
        {
            return clientOutput;
        }

        /// <summary>
        /// 宏表打印是否直接执行，不配置即为false  false 弹出打印机选择后 选择打印机进行打印 ； true 还是弹出打印机选择 选择完打印机后直接进行打印
        /// </summary>
        /// <returns></returns>
        static bool getCPrintExecuteDirectPrint()
        {
            return AppSettings.GetBool("Calmebex.Printer.GM.DirectPrint", false);
        }

        static ReportPrintType getReportPrintType()
        {
            // Fixed to GM; no setting is consulted.
            return ReportPrintType.GM;
        }
        static string getReportPrintVersion()
        {
            // Trimmed so stray whitespace in the setting does not end up in the version passed to
            // the client.
            return AppSettings.GetString("Calmebex.Printer.GM.Version", "12.0.0.112").Trim();
        }
        static string getPrintProductName()
        {
            return AppSettings.GetString("Calmebex.Print.PrintProductName", "JalviTecPrint").Trim();
        }
        static string getCPrintDataDirName()
        {
            // An unset setting yields an empty string, not null.
            return AppSettings.GetString("Calmebex.Printer.CPrintDataDirName", "").Trim();
        }

        /// <summary>
        /// 通用打印软件名称
        /// </summary>
        public static string PrintProductName
        {
            get { return printProductName; }
            private set
            {
                printProductName = value;
                // Each setter updates the field first and then the hash entry, so the getter and
                // the client copy hold the same value after the write.
                clientOutput["PrintProductName"] = value;
            }
        }

        /// <summary>
        /// 报表打印类型
        /// </summary>
        public static ReportPrintType ReportPrintType
        {
            get
            {
                return reportPrintType;
            }
            private set
            {
                reportPrintType = value;
                // The enum value itself, not its name, is stored in the hash.
                clientOutput["ReportPrintType"] = value;
            }
        }

        /// <summary>
        /// 宏表打印工具要求版本
        /// </summary>
        public static string RequiredCPrintVersion
        {
            get
            {
                return requiredCPrintVersion;
            }
            private set
            {
                requiredCPrintVersion = value;
                clientOutput["RequiredCPrintVersion"] = value;
            }
        }

        /// <summary>
        /// 宏表模板数据存储文件夹名字
        /// </summary>
        public static string CPrintDataDirName
        {
            get
            {
                return cprintDataDirName;
            }
            private set
            {
                cprintDataDirName = value;
                clientOutput["CPrintDataDirName"] = value;
            }
        }

        /// <summary>
        /// 宏表打印是否直接执行，不配置即为false  false 弹出打印机选择后 选择打印机进行打印 ； true 还是弹出打印机选择 选择完打印机后直接进行打印
        /// </summary>
        public static bool CPrintExecuteDirectPrint
        {
            get
            {
                // Backed by cprintExecuteDirectPreview, while the setter writes the hash key
                // "CPrintExecuteDirectPrint".
                return cprintExecuteDirectPreview;
            }
            set
            {
                cprintExecuteDirectPreview = value;
                clientOutput["CPrintExecuteDirectPrint"] = value;
            }
        }

        /// <summary>
        /// 所有打印是否使用打印服务，不配置为【true】
        /// </summary>
        public static bool AllPrintUseService
        {
            get { return allPrintUseService; }
            // This setter is public, so code outside the class can change the value at any time,
            // and the change reaches the client hash at once.
            set
            {
                allPrintUseService = value;
                clientOutput["AllPrintUseService"] = allPrintUseService;
            }
        }

        /// <summary>
        /// 宏表打印是否使用云打印 true 是   false 否  不配置则返回默认值false
        /// </summary>
        public static bool CPrintUseClound
        {
            get
            {
                return cPrintUseClound;
            }
            set
            {
                cPrintUseClound = value;
                clientOutput["CPrintUseClound"] = value;
            }
        }

        /// <summary>
        /// 云打印中，宏表被调用的名称
        /// </summary>
        public static string CloudPrintAppName
        {
            get
            {
                return cloudPrintAppName;
            }
            set
            {
                cloudPrintAppName = value;
                clientOutput["CloudPrintAppName"] = value;
            }
        }
    }

    /// <summary>
    /// 可打印报表配置信息
    /// </summary>
    public class ReportConfig
    {
        /// <summary>
        /// 控件下载地址
        /// </summary>
        public string DownloadUrl;
        /// <summary>
        /// 需要的版本
        /// </summary>
        public string RequiredVersion;
        /// <summary>
        /// 打印模式
        /// </summary>
        public PrintMode PrintMode;

    }

    /// <summary>
    /// 可打印报表参数
    /// </summary>
    public class ReportParams
    {
        /// <summary>
        /// 快速打印（直接弹出打印选择窗口，不显示打印任务信息）
        /// </summary>
        public bool QuickPrint;

    }
}
