/*
 * Caption row for a tabbed panel: renders a table with one button div per tab, classed as active
 * or inactive. PanelTabs creates it, fills Panel and Tabs and registers it, so its own DoTag does
 * nothing.
 */
using Galbenia.Web.Html;

namespace Galbenia.Web.Script.Content
{
	class PanelTabCaption : PanelCaption
	{
		private Panel panel;
		private PanelTabCollection tabs;

		public override void DoTag(HtmlTextWriter writer)
		{
		}

		protected override void DoRender(HtmlTextWriter writer)
		{
			writer.WriteStyleAttribute("padding-top: 0px; padding-bottom:0px");
			writer.WriteVAlignAttribute(VAlign.Bottom);
			writer.WriteBeginTable();
			string clientID = this.Panel.ClientID;
			writer.WriteIdAttribute(clientID + "_tabs");
			writer.WriteTableAttribute();
			writer.WriteStyleAttribute("cursor:pointer");
			writer.WriteBeginTr();
			int index = 0;
			// The loop counter equals each tab's list position, so button "_tabButtonN" pairs with
			// body "_tabBodyN"; a tab without a Caption throws MissingAttributeException.
			foreach (PanelTab tab in tabs)
			{
				string caption = tab.Caption;
				if (string.IsNullOrEmpty(caption))
				{
					throw new MissingAttributeException("Caption");
				}
				writer.WriteBeginTd(); writer.WriteVAlignAttribute(VAlign.Bottom);
				writer.WriteBeginDiv();
				writer.WriteIdAttribute(clientID + "_tabButton" + index);
				PanelTabs owner = tab.Owner;
				writer.WriteClassAttribute(owner.GetIsActive(index) ? owner.ActiveTabCssClass : owner.TabCssClass);
				writer.WriteText(caption);
				writer.WriteEndTag();
				writer.WriteEndTag();
				index++;
			}
			writer.WriteEndTag();
			writer.WriteEndTag();
		}

		public Panel Panel
		{
			get { return panel; }
			set { panel = value; }
		}

		public PanelTabCollection Tabs
		{
			// Receives the same collection instance that PanelTabs keeps, so tabs added after this
			// assignment still appear here.
			set { tabs = value; }
		}
	}
}
