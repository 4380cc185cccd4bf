/*
 * Lists three export modes; Aspose, at 0, is the default value.
 */
namespace Galbenia.Web.Script
{
	public enum WebExportMode
	{
		Aspose,
		NPOI,
		NPOI2007
	}
}
