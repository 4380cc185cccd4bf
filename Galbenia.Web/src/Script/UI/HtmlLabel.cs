/*
 * Renders a bare span. The control's body is written after the base end output and before the
 * inline closing tag.
 */
namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// 纯HTML最简易的文字标签
	/// </summary>
	public class HtmlLabel : WebControl
	{
		/// <summary>
		/// 输出控件开始部分
		/// </summary>
		protected override void BeginRender(HtmlTextWriter writer)
		{
			base.BeginRender(writer);
			writer.WriteBeginSpan();
		}

		/// <summary>
		/// 输出控件结束部分
		/// </summary>
		protected override void EndRender(HtmlTextWriter writer)
		{
			base.EndRender(writer);
			// The body goes inside the span. Writing it before the base end call would change
			// where it lands in the output.
			InvokeBody(writer);
			writer.WriteEndInlineTag();
		}
	}
}
