/*
 * Renders a hidden div that hosts the scanning client script. The script type it names depends on
 * whether all printing goes through the print service.
 */
using Galbenia.Web.Printer;

namespace Galbenia.Web.Script.UI
{
    /// <summary>
    /// 扫描控件
    /// </summary>
    public class EScanAction : WebControl
    {
        /// <summary>
        /// 输出脚本类型
        /// </summary>
        protected override string GetScriptTypeName()
        {
            // With AllPrintUseService off the "EScanActionClound" script type is emitted; with it
            // on, "EScanAction".
            if (!PrinterSettings.AllPrintUseService)
                return "EScanActionClound";
            return "EScanAction";
        }
        /// <summary>
        /// 渲染开始
        /// </summary>
        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginDiv();
            // Only an empty div is written, so the control is hidden and works purely as a script
            // host.
            Style.Visible = false;
        }
        /// <summary>
        /// 渲染结束
        /// </summary>
        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            // Closes the div written in BeginRender.
            writer.WriteEndTag();
        }
    }
}
