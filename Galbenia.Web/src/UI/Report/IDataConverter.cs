/*
 * Internal contract that applies a converter entity to an Aspose.Excel worksheet and returns a
 * bool.
 */
namespace Galbenia.Web.UI.Report
{
	internal interface IDataConverter
	{
		bool Execute(Aspose.Excel.Worksheet sheet, WorksheetConverterEntity entity);
	}
}
