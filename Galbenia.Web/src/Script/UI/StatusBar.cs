/*
 * A status bar rendered as an outer div. After the base end rendering, it holds a resize handle
 * div followed by a div that wraps the tag body.
 */
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// StatusBar 状态栏 的摘要说明。
	/// </summary>
	[ChildType(new System.Type[]{}, TypeName="Control")]
	public class StatusBar : WebControlEx
	{
		public StatusBar()
		{
		}

		private const string cStatusBar = "StatusBar";

		protected override string GetCssClass()
		{
			return cStatusBar;
		}

		protected override string GetScriptTypeName()
		{
			return cStatusBar;
		}

		protected override void BeginRender(HtmlTextWriter writer)
		{
			base.BeginRender (writer);
			writer.WriteBeginDiv();
		}

		protected override void EndRender(HtmlTextWriter writer)
		{
			base.EndRender (writer);
			//调整大小手柄
			writer.WriteBeginDiv();
			writer.WriteClassAttribute("StatusBarHandle");
			writer.WriteEndTag();

			writer.WriteBeginDiv();
			InvokeBody (writer);
			writer.WriteEndTag();
			
			// This last end tag closes the outer div opened in BeginRender; the two before it
			// closed the handle div and the body div.
			writer.WriteEndTag();
		}

		/// <summary>
		/// 高度
		/// </summary>
		public int Height
		{
			get
			{
				return Style.Height;
			}
			set
			{
				Style.Height = value;
			}
		}
	}
}
