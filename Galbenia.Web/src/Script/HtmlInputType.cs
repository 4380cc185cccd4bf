/*
 * Values for the type attribute of HTML input elements, written into markup as lowercase strings.
 */
namespace Galbenia.Web.Script
{
	public static class HtmlInputType
	{
		public const string Button = "button";
		public const string Text = "text";
		public const string Password = "password";
		public const string CheckBox = "checkbox";
		public const string Radio = "radio";
		public const string File = "file";
		public const string Hidden = "hidden";
		public const string Image = "image";
	}
}
