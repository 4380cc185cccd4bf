/*
 * Internal formatter that converts a value, returns a custom format for it, and gives a format
 * type string.
 */
namespace Galbenia.Web.UI.Report
{
	internal interface IDataFormatter
	{
		object Format(object value);

		string GetCustomFormat(object value);

		string FormatType();
	}
}
