/*
 * Hook that receives a ReportConfig to initialize it.
 */
namespace Galbenia.Web.Printer
{
	public interface IReportConfigInit
	{
		void Init(ReportConfig config);
	}
}
