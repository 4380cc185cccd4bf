/*
 * Report setup hook that adds master fields and sets report parameters.
 */
using Galbenia.Web.Script;

namespace Galbenia.Web.Printer
{
	public interface IReportInit
	{
		void AddMasterFields(IHashObject fields);
		void SetReportParams(ReportParams reportParams);
	}
}
