namespace Galbenia.Web.Script
{
	/// <summary>
	/// css长度单位
	/// </summary>
	public enum CssLengthUnit
	{
		/// <summary>
		/// 像素
		/// </summary>
		Pixel,

		/// <summary>
		/// 百分比
		/// </summary>
		Percent
	}

	/// <summary>
	/// CSS overflow属性
	/// </summary>
	static class CssStyleOverflow
	{
		/// <summary>
		/// This class has no access modifier, so it is internal. Values are the lowercase CSS
		/// overflow keywords.
		/// </summary>
		public const string Auto = "auto";
		public const string Hidden = "hidden";
		public const string Scroll = "scroll";
	}

	/// <summary>
	/// CSS position属性
	/// </summary>
	static class CssStylePosition
	{
		/// <summary>
		/// This class is also internal. Values are the lowercase CSS position keywords.
		/// </summary>
		public const string Absolute = "absolute";
		public const string Relative = "relative";
	}
}
