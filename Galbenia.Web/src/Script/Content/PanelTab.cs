/*
 * One tab page of a PanelTabs container: DoTag registers it with the parent PanelTabs, and
 * DoRender wraps its content in a div that is hidden unless its index is the active one.
 */
using System;
using Galbenia.Web.Html;

namespace Galbenia.Web.Script.Content
{
	/// <summary>
	/// 选项卡标签
	/// </summary>
	[ChildType(TypeName="Control")]
	public class PanelTab : ContentTag
	{
		private PanelTabs tabs;

		private string caption;
		public string Caption
		{
			get { return caption; }
			set { caption = value; }
		}

		public override void DoTag(HtmlTextWriter writer)
		{
			if (parent == null || !(parent is PanelTabs))
			{
				throw new ScriptTagException("请把 <PanelTab> 标签放到 <PanelTabs> 标签内");
			}
			tabs = (PanelTabs)parent;
			tabs.AddTab(this);
		}

		protected override void DoRender(HtmlTextWriter writer)
		{
			writer.WriteBeginDiv();
			int index = this.Index;
			// The id is the panel ClientID plus "_tabBody" plus the index, e.g. "p1_tabBody2" for
			// the third tab of panel "p1".
			writer.WriteIdAttribute(tabs.Panel.ClientID + "_tabBody" + index); if (!tabs.GetIsActive(index)) { writer.WriteVisibleAttribute(false); }
			InvokeBody(writer);
			writer.WriteEndTag();
		}

		internal int Index
		{
			// This is the tab's position in the owner's list, or -1 if it was never added.
			get { return tabs.IndexOf(this); }
		}

		internal PanelTabs Owner
		{
			get { return tabs; }
		}
	}
}
