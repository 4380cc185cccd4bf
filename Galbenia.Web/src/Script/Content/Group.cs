using Galbenia.Web.Script.UI;
using Galbenia.Web.Html;

namespace Galbenia.Web.Script.Content
{
	/// <summary>
	/// 表格或面板内组件标签之无需 Client Script 组件
	/// </summary>
	public class Group : ContentTag
	{
		/// <summary>
		/// Renders only its children, and needs no client script.
		/// </summary>
		protected override void DoRender(HtmlTextWriter writer)
		{
			InvokeBody(writer);
		}
	}
}
