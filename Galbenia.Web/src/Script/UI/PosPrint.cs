/*
 * Hosts the receipt printer client object inside a div that is always rendered hidden. Which
 * client script type is used depends on the global printer setting.
 */
using Galbenia.Common.Serialization;
using System.Web;
using Galbenia.IO;

namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// 小票机打印
	/// </summary>
	public class PosPrint : WebControlEx
	{
		/// <summary>
		///  获取用于脚本定义的类型名
		/// </summary>
		/// <returns></returns>
		protected override string GetScriptTypeName()
		{
            // When AllPrintUseService is false, the client type is "PosPrintClound"; when it is
            // true, the type is "PosPrint".
            if (!Web.Printer.PrinterSettings.AllPrintUseService)
            {
                return "PosPrintClound";
            }
			return "PosPrint";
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
			Style.Visible = false;
			base.EndRender(writer);
			writer.WriteEndTag();
		}
	}
}
