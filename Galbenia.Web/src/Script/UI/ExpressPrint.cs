/*
 * Express-print control that renders a hidden div and first emits a child CPrintWriteData control.
 * It passes cloud-print data to the "ExpressPrintSocket" client script. The cloud-print
 * configuration is read once, in the constructor, from CloundPrinter.PrinterWebHandler. The
 * enabled flag is read again on each InitScript call. Both fall back to an empty hash or 0 when no
 * handler is registered.
 */
using Galbenia.Common.Hash;
using Galbenia.IOC;
using Galbenia.Web.Common;
using Galbenia.Web.CalmebexCloundPrint;
using Galbenia.Web.Printer;

namespace Galbenia.Web.Script.UI
{
    public class ExpressPrint : WebControlEx
    {
        private IHashObject _cloundPrintConfig = new HashObject();

        /// <summary>
        /// 构造函数
        /// </summary>
        public ExpressPrint()
        {
            // The helper returns null only when there is no handler, so the fallback keeps the
            // script property an empty object rather than null.
            _cloundPrintConfig = getCalmebexCloundPrintConfig() ?? new HashObject();
        }

        public string ReportCaption { get; set; }

        protected override string GetScriptTypeName()
        {
            return "ExpressPrintSocket";
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginDiv();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            writer.WriteEndTag();
        }

        public override void RenderTag(HtmlTextWriter writer)
        {
            // The write-data child renders its own tag before this control's tag, so its markup
            // comes first in the output.
            var writeData = this.CreateControl<CPrintWriteData>();
            writeData.RenderTag(writer);
            // Visibility is set before base.RenderTag so that it applies to this render.
            this.Style.Visible = false;
            base.RenderTag(writer);
        }

        private IHashObject getCalmebexCloundPrintConfig()
        {
            var handle = CloundPrinter.PrinterWebHandler;
            if (handle == null) return null;
            var arr = handle.CalmebexCloundConfig();
            IHashObject config = new HashObject();
            // If the handler returns no configuration, the result is an empty hash rather than
            // null; otherwise it holds the four keys copied below.
            if (arr != null)
            {
                config["Operator"] = arr.Operator;
                config["PrintServer"] = arr.PrintServer;
                config["PrintCompanyName"] = arr.PrintCompanyName;
                config["PrintCompanyID"] = arr.PrintCompanyID;
            }
            return config;
        }

        /// <summary>
        /// 获取是否可启用云打印
        /// </summary>
        public int EnabledCloundPrint()
        {
            var handle = CloundPrinter.PrinterWebHandler;
            if (handle == null) return 0;
            var data = handle.LoadPrintConfig();
            // A null configuration or a missing "EnabledCloundPrint" key both yield 0.
            return (data ?? new HashObject()).GetValue<int>("EnabledCloundPrint", 0);
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("enabledCloundPrint", EnabledCloundPrint());
            AddScriptProperty("cloundPrintConfig", _cloundPrintConfig);
            AddScriptProperty("reportCaption", ReportCaption);
        }
    }
}
