/*
 * Declares a barcode auto-print action whose script object is "BarcodePrintClound". It adds one
 * printMode property on top of what ControlAction emits.
 */
namespace Galbenia.Web.Script.Actions
{
    /// <summary>
    /// 条码自动打印操作项
    /// </summary>
    public class Barcode :ControlAction
    {
        public PrintMode PrintMode { get; set; } = PrintMode.LocalAndCloudStyle;

        /// <summary>
        /// 初始化标签打印
        /// </summary>
        public Barcode()
        {
        }

        protected override string GetScriptTypeName()
        {
            return "BarcodePrintClound";
        }

        /// <summary>
        /// 方法重写
        /// </summary>
        protected override void InitScript()
        {
            base.InitScript();
            // The base properties are added first. LocalAndCloudStyle is passed along with the
            // value, matching the property's initial value.
            AddScriptProperty("printMode", this.PrintMode, PrintMode.LocalAndCloudStyle);
        }
    }
}
