/*
 * Panel body tag that registers itself with its parent Panel rather than rendering at once, and
 * later renders its child content; PanelTabCollection keeps tabs in the order they are added.
 */
using System.Collections.Generic;
using Galbenia.Web.Html;

namespace Galbenia.Web.Script.Content
{
	/// <summary>
	/// 面板容器主体
	/// </summary>
	[ChildType(TypeName="Control")]
	public class PanelBody : ContentTag
	{
		public override void DoTag(HtmlTextWriter writer)
		{
			// Valid only directly inside a Panel, which receives the tag through SetBody.
			if (parent == null || !(parent is Panel))
			{
				throw new ScriptTagException("请把 <PanelBody> 标签放到 <Panel> 标签内");
			}
			Panel panel = (Panel)parent;

			panel.SetBody(this);
		}

		protected override void DoRender(HtmlTextWriter writer)
		{
			InvokeBody(writer);
		}
	}

	class PanelTabCollection : List<PanelTab>
	{
	}
}
