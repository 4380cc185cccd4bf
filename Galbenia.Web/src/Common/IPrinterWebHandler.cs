/*
 * Web printing contract: get PrintInfo by report name, hand it to Printing, save and load printer
 * configuration, and read the cloud print configuration.
 */
namespace Galbenia.Web.Common
{
	public interface IPrinterWebHandler
	{
		PrintInfo GetPrintInfo(string reportName);
		void Printing(PrintInfo info);

		/// <summary>
		/// 保存打印机配置
		/// </summary>
		ResultMessageData PrintConfig(Script.IHashObject items);

		/// <summary>
		/// 获取打印机配置
		/// </summary>
		Script.IHashObject LoadPrintConfig();

		CalmebexCloundPrint.CalmebexCloundPrintConfig CalmebexCloundConfig();
	}
}
