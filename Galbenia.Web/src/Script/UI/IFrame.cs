/*
 * Renders a borderless iframe. Its source is Src exactly as given, or, when Src is empty, Url
 * resolved through Page.GetWebResourceUrl. Scrolling can be switched off.
 */
namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// IFrame
	/// </summary>
	public class IFrame : WebControl
	{
		/// <summary>
		/// Url
		/// </summary>
		public string Url
		{
			get
			{
				return url;
			}
			set
			{
				url = value;
			}
		}
		private string url;

		/// <summary>
		/// Src
		/// </summary>
		public string Src
		{
			get
			{
				return src;
			}
			set
			{
				src = value;
			}
		}
		private string src;

		/// <summary>
		/// Width
		/// </summary>
		public int Width
		{
			get
			{
				return Style.Width;
			}
			set
			{
				// The value stored is two less than the value assigned, and the getter returns
				// what was stored. Setting 300 therefore reads back as 298. Height behaves the
				// same way.
				Style.Width = value - 2;
			}
		}

		/// <summary>
		/// Height
		/// </summary>
		public int Height
		{
			get
			{
				return Style.Height;
			}
			set
			{
				Style.Height = value - 2;
			}
		}

		private bool scrolling = true;

		/// <summary>
		/// 滚动条
		/// </summary>
		public bool Scrolling
		{
			get
			{
				return scrolling;
			}
			set
			{
				scrolling = value;
			}
		}

		/// <summary>
		/// CSS类名
		/// </summary>
		protected override string GetCssClass()
		{
			return "IFrame";
		}

		/// <summary>
		/// 输出控件开始部分
		/// </summary>
		protected override void BeginRender(HtmlTextWriter writer)
		{
			base.BeginRender(writer);
			// The control needs at least one of Src or Url. When both are empty, rendering stops
			// and Url is named as the missing attribute.
			if (string.IsNullOrEmpty(Src) && string.IsNullOrEmpty(url))
			{
				throw new MissingAttributeException("Url");
			}
			writer.WriteBeginIFrame();
			// Src takes precedence over Url when both are set.
			writer.WriteSrcAttribute(!string.IsNullOrEmpty(src) ? src : Page.GetWebResourceUrl(url));
			writer.WriteAttribute("frameborder", 0);
			// The attribute is written only to turn scrolling off. The default of true adds
			// nothing to the output.
			if (!scrolling)
			{
				writer.WriteAttribute("scrolling", "no");
			}
		}

		/// <summary>
		/// 输出控件结束部分
		/// </summary>
		protected override void EndRender(HtmlTextWriter writer)
		{
			base.EndRender(writer);
			writer.WriteEndTag();
		}
	}
}
