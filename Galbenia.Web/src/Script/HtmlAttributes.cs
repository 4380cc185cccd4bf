/*
 * Shared constant HTML attribute names used when writing markup, so every caller writes each
 * attribute name with the same spelling.
 */
namespace Galbenia.Web.Script
{
	public static class HtmlAttributes
	{
		public const string Src = "src";
		public const string Class = "class";
		public const string Style = "style";
		public const string Width = "width";
		public const string Height = "height";
		public const string Align = "align";
		public const string Multiple = "multiple";
		public const string Selected = "selected";
		public const string RowSpan = "rowspan";
		public const string ColSpan = "colspan";
		public const string Rows = "rows";
		public const string MaxLength = "maxlength";
		public const string Method = "method";
		public const string Enctype = "enctype";
		public const string Target = "target";
		/// <summary>
		/// classid is the attribute that identifies an embedded object's implementation.
		/// </summary>
		public const string ClassID = "classid";
		public const string Href = "href";
		/// <summary>
		/// An xlink-namespaced link attribute, as used in SVG, not the plain href above.
		/// </summary>
		public const string XHref = "xlink:href";
		public const string FrameBorder = "frameborder";
		/// <summary>
		/// bgcolor and nowrap are legacy presentational attributes, not CSS styles.
		/// </summary>
		public const string BgColor = "bgcolor";
		public const string NoWrap = "nowrap";
		public const string Title = "title";
	}
}
