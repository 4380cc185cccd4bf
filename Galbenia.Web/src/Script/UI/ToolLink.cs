/*
 * A toolbar text item rendered as an anchor and styled by InitStyle.
 */
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// 工具栏上的 连接
	/// </summary>
	public class ToolLink : ToolText
	{
		protected override void Render(HtmlTextWriter writer)
		{
			InitStyle();
			writer.WriteBeginA();
			writer.WriteStyleAttribute(style.Value);
			// Without Href, the link points to "javascript:void(0);", and when OnClick is also
			// empty, "return false;" cancels the click. With Href, the target (by default
			// "_blank") and the address are written.
			if (href == null || href.Length == 0)
			{
				writer.WriteAttribute("href", "javascript:void(0);");
				if (OnClick == null || OnClick.Length == 0)
				{
					writer.WriteAttribute("onclick", "return false;");
				}
			}
			else
			{
				writer.WriteAttribute("target", Target);
				writer.WriteAttribute("href", href);
			}
			writer.WriteText(Text);
			writer.WriteEndTag();
		}

		private string href;
		/// <summary>
		/// 连接的地址
		/// </summary>
		public string Href
		{
			get
			{
				return href;
			}
			set
			{
				href = value;
			}
		}

		private string _target = "_blank";
		/// <summary>
		/// 连接的目标窗口
		/// </summary>
		public string Target
		{
			get
			{
				return _target;
			}
			set
			{
				_target = value;
			}
		}
	}
}
