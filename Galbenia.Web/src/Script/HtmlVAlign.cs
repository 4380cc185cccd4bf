/*
 * Values for the HTML valign attribute: top, middle and bottom.
 */
namespace Galbenia.Web.Script
{
	public static class HtmlVAlign
	{
		public const string Top = "top";
		public const string Middle = "middle";
		public const string Bottom = "bottom";
	}
}
