/*
 * A print-template action that sends everything the "ReportPrintSocketAction" script needs to open
 * a report form. The constructor sets default form and setup URLs under PageTag.SysUIRootPath, and
 * takes the product name and print type from PrinterSettings. Field tags nested in MasterFields
 * and DetailFields add ReportField objects to the two lists. InitScript then requires ReportName,
 * appends any master fields supplied by Settings.ReportInit as hidden fields, and converts both
 * lists into _ScriptReportField objects. It also passes flags, the session cookie and JavaScript
 * handlers to the script. GetInitData is internal static, so it can build the same cookie and
 * master-field data outside an instance.
 */
using Galbenia.Web.Collections;
using Galbenia.Web.Common;
using Galbenia.Web.CalmebexCloundPrint;
using Galbenia.Web.Printer;
using System;
using System.Collections.Generic;

namespace Galbenia.Web.Script.Actions
{
    /// <summary>
    /// 套打操作项
    /// </summary>
    [ChildType(typeof(ReportFieldCollectionTag))]
    public class Report : ControlAction
    {
        /// <summary>
        /// 初始化操作项
        /// </summary>
        public Report()
        {
            // If SysUIRootPath were "~/Sys/", the form would default to
            // "~/Sys/Report/Report.gspx". The setup URL below follows the same pattern.
            FormUrl = Galbenia.Web.Script.UI.PageTag.SysUIRootPath + "Report/" + "Report.gspx";
            SetupUrl = Galbenia.Web.Script.UI.PageTag.SysUIRootPath + "Report/" + "Setup.gspx";
            productName = PrinterSettings.PrintProductName;
            reportPrintType = PrinterSettings.ReportPrintType;
        }

        [Obsolete("V5.1版本,此属性已作废")]
        public bool DefaultUseNewDesignForm
        {
            // The getter always returns false and the setter discards its value.
            get { return false; }
            set { }
        }

        /// <summary>
        /// This private auto-property is the backing store for ReportPrintType. It is first set in
        /// the constructor.
        /// </summary>
        private ReportPrintType reportPrintType { get; set; }

        public ReportPrintType ReportPrintType
        {
            get { return reportPrintType; }
            set { reportPrintType = value; }
        }

        private string formUrl;
        /// <summary>
        /// 套打表单的地址
        /// </summary>
        public string FormUrl
        {
            get { return formUrl; }
            set { formUrl = value; }
        }

        private int formWidth;
        /// <summary>
        /// 套打表单显示的宽度
        /// </summary>
        public int FormWidth
        {
            get { return formWidth; }
            set { formWidth = value; }
        }

        private int formHeight;
        /// <summary>
        /// 套打表单显示的高度
        /// </summary>
        public int FormHeight
        {
            get { return formHeight; }
            set { formHeight = value; }
        }

        private bool showModal = true;
        /// <summary>
        /// 以模态方式显示套打表单
        /// </summary>
        public bool ShowModal
        {
            get { return showModal; }
            set { showModal = value; }
        }

        private string grid;
        /// <summary>
        /// 套打操作项绑定的表格控件ID
        /// </summary>
        public string Grid
        {
            get { return grid; }
            set { grid = value; }
        }
        /// <summary>
        /// 是否使用弹出式打印方式，设置了此属性以后报表表单将使用弹出式窗口显示，但此属性非常不稳定，不推荐使用。
        /// </summary>
        public bool UsePrintPopup
        {
            get { return usePrintPopup; }
            // Setting the property, even to false, also raises isSetPopup. InitScript uses that
            // flag to emit usePrintPopup only when a page set it explicitly.
            set { usePrintPopup = value; isSetPopup = true; }
        }
        /// <summary>
        /// 获取或设置弹出式打印框关闭的事件
        /// </summary>
        public string OnPopupHide { get; set; }

        protected override string GetScriptTypeName()
        {
            return "ReportPrintSocketAction";
        }

        protected override void InitScript()
        {
            // The base call comes first, so the shared action properties and controlsEx.js are
            // registered before the report-specific ones.
            base.InitScript();
            // Null or empty ReportName stops initialization with MissingAttributeException.
            if (string.IsNullOrEmpty(reportName))
            {
                throw new MissingAttributeException("ReportName不允许为空");
            }
            AddScriptProperty("reportPrintType", ReportPrintType, ReportPrintType.GM);
            // The URL passes through context.ConvertUrl before it reaches the script.
            AddScriptProperty("formUrl", context.ConvertUrl(formUrl));
            AddScriptProperty("formWidth", formWidth, 0);
            AddScriptProperty("formHeight", formHeight, 0);
            // Without an explicit assignment, usePrintPopup is not sent at all.
            if (isSetPopup)
            {
                AddScriptProperty("usePrintPopup", usePrintPopup);
            }
            AddScriptProperty("showModal", showModal, true);
            AddScriptProperty("gridId", grid);
            AddScriptProperty("reportName", reportName);
            // When ReportCaption is null, empty or whitespace, the report name is used as the
            // caption.
            AddScriptProperty("reportCaption", String.IsNullOrWhiteSpace(ReportCaption) ? reportName : ReportCaption);
            // The session ID is only used to build the cookie string sent to the script.
            var initData = GetInitData(context.Session.SessionID);
            // masterFields in initData is null when no Settings.ReportInit handler exists, and
            // then nothing is added.
            if (initData.masterFields != null)
            {
                // Each handler entry becomes a hidden field whose name is the key and whose value
                // is the entry's value. The fields are appended after those from nested tags, and
                // every InitScript call appends them again.
                foreach (var pair in initData.masterFields)
                {
                    ReportField f = new ReportField();
                    f.Name = pair.Key;
                    f.Value = pair.Value;
                    f.Visible = false;
                    masterFields.Add(f);
                }
            }
            // The two lists are converted only now, so fields added by child tags and by the
            // handler are both included.
            AddScriptProperty("masterFields", GetScriptFields(masterFields));
            AddScriptProperty("detailFields", GetScriptFields(detailFields));
            AddScriptProperty("showMasterFields", showMasterFields, true);
            AddScriptProperty("createReport", createReport, false);
            AddScriptProperty("directPrint", directPrint, false);
            AddScriptProperty("ajaxMode", ajaxMode, false);
            AddScriptProperty("reportMode", reportMode, ReportMode.Default);
            AddScriptProperty("masterDetailKeyFields", masterDetailKeyFields);
            AddScriptProperty("allowPrint", allowPrint);
            AddScriptProperty("allowExport", allowExport);
            AddScriptProperty("printOutDevice", PrintOutDevice, PrintOutDevice.Default);
            AddScriptProperty("printMode", PrintMode, PrintMode.LocalAndCloudStyle);
            // The cookie has the form "ASP.NET_SessionId=<id>", built in GetInitData.
            AddScriptProperty("cookie", initData.cookie);
            AddScriptProperty("setupUrl", context.ConvertUrl(setupUrl));
            AddScriptProperty("rowNoExpr", rowNoExpr);
            AddScriptProperty("productName", ProductName);
            AddScriptProperty("styleName", StyleName);

            // Handlers are passed as JavaScript source text. A null string is handed to
            // AddScriptEvent unchanged.
            AddScriptEvent("popupHide", OnPopupHide);
            AddScriptEvent("error", onError);
            AddScriptEvent("getMasterData", onGetMasterData);
            AddScriptEvent("loadTemplate", onLoadTemplate);
            AddScriptEvent("initDetailData", onInitDetailData);
            AddScriptEvent("initDetailList", onInitDetailList);
            AddScriptEvent("interceptorBeforePrint", onInterceptorBeforePrint);
            AddScriptEvent("getReportName", onGetReportName);
            AddScriptEvent("getDetailData", onGetDetailData);
            AddScriptEvent("popupInit", OnPopupInit);
        }

        /// <summary>
        /// 获取或设置套打模版样式名称（为空时取套打参数化设置中的样式） 
        /// </summary>
        public string StyleName { get; set; }

        /// <summary>
        /// This builds the per-request data. masterFields stays null without a handler, and
        /// quickPrint is never set here, so it remains false.
        /// </summary>
        internal static _ScriptInitData GetInitData(string sessionID)
        {
            var initData = new _ScriptInitData();
            var handler = Settings.ReportInit;
            if (handler != null)
            {
                initData.masterFields = new HashObject();
                // The handler fills the new HashObject in place. Its keys become master field
                // names.
                handler.AddMasterFields(initData.masterFields);
            }
            initData.cookie = "ASP.NET_SessionId=" + sessionID;
            return initData;
        }

        /// <summary>
        /// Filled by MasterFields child tags through Add, then extended by InitScript.
        /// </summary>
        private List<ReportField> masterFields = new List<ReportField>();

        public List<ReportField> MasterFields
        {
            get { return masterFields; }
        }

        /// <summary>
        /// Filled only by DetailFields child tags.
        /// </summary>
        private List<ReportField> detailFields = new List<ReportField>();

        public List<ReportField> DetailFields
        {
            get { return detailFields; }
        }

        private string reportName;
        /// <summary>
        /// 报表名称，服务器查找报表的惟一条件,对应套打维护里面的单据类型名称
        /// </summary>
        public string ReportName
        {
            get { return reportName; }
            set { reportName = value; }
        }

        /// <summary>
        /// 获取或设置套打的标题
        /// </summary>
        public string ReportCaption { get; set; }

        /// <summary>
        /// 从表外表格中取值
        /// 例1 单字段:主键
        /// masterDetailKeyFields<="N.E_HIARID" (将把调用方法所在表格控件的E_HIARID输出到本套打的HIARID字段)
        /// 例2 多字段:主键1;主键2
        /// masterDetailKeyFields<="N.E_HIARID;PARID" 
        /// </summary>
        public string MasterDetailKeyFields
        {
            get { return masterDetailKeyFields; }
            set { masterDetailKeyFields = value; }
        }

        /// <summary>
        /// Backing field for MasterDetailKeyFields, whose examples use semicolon-separated keys.
        /// </summary>
        private string masterDetailKeyFields;

        private string setupUrl;
        /// <summary>
        /// 报表格式选择窗口的地址
        /// </summary>
        public string SetupUrl
        {
            get { return setupUrl; }
            set { setupUrl = value; }
        }

        private string onGetMasterData;
        /// <summary>
        /// 套打窗口需要主表数据时执行的JS
        ///   onGetMasterData:function(oj,masterFields,rowData)
        ///   oj:当前对象
        ///   masterFields:传入的主表字段列表
        ///   rowData:当前选定的行
        /// </summary>
        public string OnGetMasterData
        {
            get { return onGetMasterData; }
            set { onGetMasterData = value; }
        }

        private string onLoadTemplate;
        /// <summary>
        /// 套打窗口中的模版下拉框发生变化时执行的脚本
        /// 用于载入模版内容
        /// 通过返回一个指定的字符串来确定下一步动作
        ///  onLoadTemplate:function(cybj,next)
        ///  cybj: 当前对象
        ///  next: 当前报表名称
        ///  返回不为空的的时候：直接打印(如果stylename为空＄当前模版)
        ///  返回＄返回下一过
        ///  返回＄无返回停　(用于需要等待ajax数据的)
        /// </summary>
        public string OnLoadTemplate
        {
            get { return onLoadTemplate; }
            set { onLoadTemplate = value; }
        }

        public string OnPopupInit { get; set; }

        private string onGetDetailData;
        /// <summary>
        /// 套打窗口需要从表数据时执行的JS
        ///   onGetDetailData:function(oj,detailFields,rowData)
        ///   oj:当前对象
        ///   detailFields:传入的从表字段列表
        ///   rowData:当前选定的行
        /// </summary>
        public string OnGetDetailData
        {
            get { return onGetDetailData; }
            set { onGetDetailData = value; }
        }

        private string onGetReportName;
        /// <summary>
        /// 从套打窗口获取当前单据类型时执行的JS
        ///  OnGetReportName:function(cybj,next)
        ///  cybj: 当前对象
        ///  next: 当前报表名称
        ///  返回不为空的的时候：直接打印(如果stylename为空＄当前模版)
        ///  返回＄返回下一过
        ///  返回＄无返回停　(用于需要等待ajax数据的)
        /// </summary>
        public string OnGetReportName
        {
            get { return onGetReportName; }
            set { onGetReportName = value; }
        }

        private string onError;
        /// <summary>
        /// 当套打发生错误时调用的JS
        /// </summary>
        public string OnError
        {
            get { return onError; }
            set { onError = value; }
        }

        private string onInitDetailData;
        /// <summary>
        /// 套打窗口加载从表数据前应用的JS
        /// 传入参数：(当前套打对象)
        /// </summary>
        public string OnInitDetailData
        {
            get { return onInitDetailData; }
            set { onInitDetailData = value; }
        }

        private string onInitDetailList;
        /// <summary>
        /// 套打窗口初始化结束应用的JS
        /// 传入参数：(当前套打对象)
        /// </summary>
        public string OnInitDetailList
        {
            get { return onInitDetailList; }
            set { onInitDetailList = value; }
        }

        private string onInterceptorBeforePrint;
        ///<summary>
        ///针对某些特殊的打印需求，由客户自定义打印前台发挥作用之前执行的JS。
        ///如果该函数返回true，套打将不会继续执行。
        ///</summary>
        public string OnInterceptorBeforePrint
        {
            get { return onInterceptorBeforePrint; }
            set { onInterceptorBeforePrint = value; }
        }

        private bool showMasterFields = true;
        /// <summary>
        /// 是否一起上传主表数据
        /// 默认为true
        /// </summary>
        public bool ShowMasterFields
        {
            get { return showMasterFields; }
            set { showMasterFields = value; }
        }

        private bool createReport = false;
        /// <summary>
        /// 创建报表
        /// </summary>
        public bool CreateReport
        {
            get { return createReport; }
            set { createReport = value; }
        }

        private bool directPrint = false;
        /// <summary>
        /// 直接打印
        /// </summary>
        public bool DirectPrint
        {
            get { return directPrint; }
            set { directPrint = value; }
        }

        /// <summary>
        /// Only sent to the script when isSetPopup is true.
        /// </summary>
        private bool usePrintPopup = false;

        /// <summary>
        /// Set by the UsePrintPopup setter and never reset. It marks an explicit assignment.
        /// </summary>
        private bool isSetPopup = false;

        private bool ajaxMode = false;
        /// <summary>
        /// Ajax模式
        /// </summary>
        public bool AjaxMode
        {
            get { return ajaxMode; }
            set { ajaxMode = value; }
        }

        private ReportMode reportMode = ReportMode.Default;
        /// <summary>
        /// 报表打印模式
        /// </summary>
        public ReportMode ReportMode
        {
            get { return reportMode; }
            set { reportMode = value; }
        }

        private string rowNoExpr;
        /// <summary>
        /// 行序号公式
        /// </summary>
        public string RowNoExpr
        {
            get { return rowNoExpr; }
            set { rowNoExpr = value; }
        }

        private string productName;
        /// <summary>
        /// 云打印套打产品名称
        /// </summary>
        public string ProductName
        {
            get { return productName; }
            set { productName = value; }
        }

        private bool allowPrint;
        /// <summary>
        /// 查看是否允许打印
        /// </summary>
        public bool AllowPrint
        {
            get { return allowPrint; }
            set { allowPrint = value; }
        }

        private bool allowExport;
        /// <summary>
        /// 查看是否导出
        /// </summary>
        public bool AllowExport
        {
            get { return allowExport; }
            set { allowExport = value; }
        }
        public PrintOutDevice PrintOutDevice { get; set; }
        /// <summary>
        /// Matches the default sent with printMode in InitScript.
        /// </summary>
        private PrintMode printMode = PrintMode.LocalAndCloudStyle;
        /// <summary>
        /// 获取或设置打印模式
        /// Local:本地客户端打印
        /// Clound:云打印
        /// LocalDirect:本地客户端直接打印
        /// CloundDirect:云打印直接打印
        /// 默认：LocalAndCloundStyle
        /// LocalAndCloundDirect:本地客户端和云打印直接打印
        /// 默认：LocalAndCloundStyle
        /// </summary>   
        public PrintMode PrintMode
        {
            get { return printMode; }
            set { printMode = value; }
        }

        /// <summary>
        /// Carries the cookie and handler-supplied master fields from GetInitData to InitScript.
        /// </summary>
        public sealed class _ScriptInitData
        {
            public string cookie;
            public IHashObject masterFields;
            public bool quickPrint;
        }

        /// <summary>
        /// Produces one _ScriptReportField per field in list order. An empty list gives an empty
        /// array.
        /// </summary>
        private static object[] GetScriptFields(List<ReportField> fields)
        {
            int len = fields.Count;
            object[] result = new object[len];
            for (int i = 0; i < len; i++)
            {
                result[i] = new _ScriptReportField(fields[i]);
            }
            return result;
        }

        /// <summary>
        /// 反序列化决定不序列化的字段
        /// </summary>
        public class _ScriptReportField
        {
            public string name;
            public int size;
            public string dataField;
            public object value;
            public bool hidden;
            public string after;
            public bool isFooter;
            public string columnType;
            /// <summary>
            /// Copies the tag's values into plain fields. Visible is inverted into hidden, so
            /// Visible=false becomes hidden=true.
            /// </summary>
            public _ScriptReportField(ReportField field)
            {
                name = field.Name;
                size = field.Size;
                dataField = field.DataField;
                value = field.Value;
                hidden = !field.Visible;
                after = field.After;
                isFooter = field.IsFooter;
                columnType = field.Type;
            }
        }
    }
}
