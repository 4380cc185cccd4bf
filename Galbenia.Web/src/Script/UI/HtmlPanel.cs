/*
 * Renders a div with CSS class "Panel" around its child body. When Width has been set, an outer
 * full-width div that carries the horizontal alignment wraps that inner div.
 */
using System;

namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// 最简易的Panel
	/// </summary>
	[ChildType(new Type[] { }, TypeName = "Control")]
	public class HtmlPanel : WebControl
	{
		/// <summary>
		/// CSS类名
		/// </summary>
		protected override string GetCssClass()
		{
			return "Panel";
		}

		/// <summary>
		/// 水平对齐方式
		/// </summary>
		public HAlign HAlign
		{
			get
			{
				return hAlign;
			}
			set
			{
				hAlign = value;
			}
		}
		private HAlign hAlign;

		/// <summary>
		/// Width
		/// </summary>
		public string Width
		{
			get
			{
				return Style.WidthWithUnit;
			}
			set
			{
				Style.WidthWithUnit = value;
				hasWidth = true;
			}
		}
		// Only the Width setter turns this on. BeginRender opens the wrapper div and EndRender
		// closes it based on this flag, so both calls must see the same value.
		private bool hasWidth;


		/// <summary>
		/// 输出控件开始部分
		/// </summary>
		protected override void BeginRender(HtmlTextWriter writer)
		{
			base.BeginRender(writer);
			if (hasWidth)
			{
				writer.WriteBeginDiv();
				writer.WriteAlignAttribute(hAlign);
				writer.WriteStyleAttribute("width:100%");
			}
			writer.WriteBeginDiv();
		}

		/// <summary>
		/// 输出控件结束部分
		/// </summary>
		protected override void EndRender(HtmlTextWriter writer)
		{
			// The inner div gets the alignment as well, and it is written while the tag is still
			// open.
			writer.WriteAlignAttribute(hAlign);
			base.EndRender(writer);
			InvokeBody(writer);
			writer.WriteEndTag();
			if (hasWidth)
			{
				writer.WriteEndTag();
			}
		}
	}
}
