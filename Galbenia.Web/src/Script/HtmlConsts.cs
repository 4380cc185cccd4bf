/*
 * Shared HTML literal values: boolean strings, common style and size values, form method and
 * encoding, and link defaults.
 */
namespace Galbenia.Web.Script
{
	public static class HtmlConsts
	{
		public const string True = "true";
		public const string False = "false";

		/// <summary>
		/// An HTML entity rather than a plain space, so it must be written without escaping.
		/// </summary>
		public const string Space = "&nbsp;";
		public const string Percent100 = "100%";
		public const string DisplayNone = "display:none";

		public const string Post = "post";
		/// <summary>
		/// Form enctype that file upload inputs need.
		/// </summary>
		public const string MultipartFormData = "multipart/form-data";

		/// <summary>
		/// 空链接
		/// </summary>
		public const string EmptyLink = "javascript:;";
		public const string BlankTarget = "_blank";
	}
}
