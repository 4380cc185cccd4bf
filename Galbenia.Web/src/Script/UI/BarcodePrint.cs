/*
 * Hosts the barcode label printer client object "BarcodePrintSocket" inside a div that is always
 * rendered hidden. The report template name, which defaults to "table_m.cds", and the report
 * caption are passed to that client object as script properties.
 */
using Galbenia.Common.Serialization;
using System.Web;
using Galbenia.IO;
using Galbenia.Web.Common;

namespace Galbenia.Web.Script.UI
{
    /// <summary>
    /// 标签机打印
    /// </summary>
    public class BarcodePrint : WebControlEx
    {
        /// <summary>
        /// 报表标题
        /// </summary>
        public string ReportCaption { get; set; }

        /// <summary>
        /// 模版名
        /// </summary>
        public string ReportName { get; set; } = "table_m.cds";

        /// <summary>
        /// 初始化脚本
        /// </summary>
        protected override void InitScript()
        {
            base.InitScript();
            // The caption is passed as is, so a caption that was never set goes to the script as
            // null.
            AddScriptProperty("reportName", ReportName);
            AddScriptProperty("reportCaption", ReportCaption);
        }

        /// <summary>
        /// 获取用于脚本定义的类型名
        /// </summary>
        /// <returns></returns>
        protected override string GetScriptTypeName()
        {
            return "BarcodePrintSocket";
        }

        /// <summary>
        /// 输出控件开始部分
        /// </summary>
        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginDiv();
        }

        /// <summary>
        /// 输出控件结束部分
        /// </summary>
        protected override void EndRender(HtmlTextWriter writer)
        {
            // Set before the base EndRender runs, so the hidden state is already in place when the
            // base does its part of the output.
            Style.Visible = false;
            base.EndRender(writer);
            writer.WriteEndTag();
        }

    }
}
