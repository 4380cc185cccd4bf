/*
 * Declares the style format and template type enums and the cloud printer contract, where
 * GetPrintStyles takes a CloudPrinterInfo together with one value of each enum.
 */
using System.Collections.Generic;

namespace Galbenia.Web.Common
{
	/// <summary>
	/// 格式化样式类型
	/// </summary>
	public enum StyleFomatType
	{
		Default,
		PDF,
		Printer
	}

	/// <summary>
	/// 模板类型
	/// </summary>
	public enum ProductType
	{
		Report,
		Express,
		Bill,
		Barcode
	}

	public interface ICloudPrinterHandler
	{
		CloudPrinterInfo GetCloudPrinterInfo();

		List<PrintClient> GetPrintClients();

		List<PrintStyle> GetPrintStyles(CloudPrinterInfo info, StyleFomatType styleFomatType, ProductType productType);

		string GetAccessCode();
	}
}
