/*
 * Lists print output targets; Default, at 0, is what an unset field holds.
 */
namespace Galbenia.Web.Script.Actions
{
	public enum PrintOutDevice
	{
		Default,
		Printer,
		Pdf
	}
}
