/*
 * Tabbed panel body: DoTag registers it as the Panel's body, creates and registers a
 * PanelTabCaption that shares its tab list, then runs the child tags so each PanelTab adds itself.
 * DoRender then renders every tab in that order. The active state is a plain index comparison
 * against ActiveTabIndex.
 */
using System;
using Galbenia.Web.Html;

namespace Galbenia.Web.Script.Content
{
	/// <summary>
	/// 面板容器主体之选项卡
	/// </summary>
	[ChildType(typeof(PanelTab), TypeName="PanelTabsControl")]
	public class PanelTabs : PanelBody
	{
		private Panel panel;

		private HAlign align;
		private int activeTabIndex;
		private PanelTabCollection tabs = new PanelTabCollection();

		private string tabCssClass;

		public string TabCssClass
		{
			get { return tabCssClass; }
			set { tabCssClass = value; }
		}

		private string activeTabCssClass;

		public string ActiveTabCssClass
		{
			get { return activeTabCssClass; }
			set { activeTabCssClass = value; }
		}

		private bool activateOnHover = true;

		public override void DoTag(HtmlTextWriter writer)
		{
			if (parent == null || !(parent is Panel))
			{
				throw new ScriptTagException("请把 <PanelTabs> 标签放到 <Panel> 标签内");
			}
			panel = (Panel)parent;
			panel.SetBody(this);

			// Align and CssClass are copied here, so the caption gets the values they hold when
			// DoTag runs.
			PanelTabCaption tabCaption = CreateControl<PanelTabCaption>();
			tabCaption.Parent = panel;
			tabCaption.Panel = panel;
			tabCaption.Tabs = tabs;
			tabCaption.Align = align;
			tabCaption.CssClass = this.CssClass;
			panel.AddCaption(tabCaption);
			// Must come after the caption gets the shared list, because child PanelTab tags call
			// AddTab while this body runs.
			InvokeBody(writer);
		}

		internal Panel Panel
		{
			get { return panel; }
		}

		protected override void DoRender(HtmlTextWriter writer)
		{
			foreach (PanelTab tab in tabs)
			{
				tab.RenderTag(writer);
			}
		}

		public HAlign Align
		{
			get { return align; }
			set { align = value; }
		}

		public int ActiveTabIndex
		{
			get { return activeTabIndex; }
			set { activeTabIndex = value; }
		}

		internal void AddTab(PanelTab tab)
		{
			tabs.Add(tab);
		}

		internal bool GetIsActive(PanelTab tab)
		{
			return GetIsActive(IndexOf(tab));
		}

		internal bool GetIsActive(int tabIndex)
		{
			// ActiveTabIndex defaults to 0, which makes the first tab active; an out-of-range
			// index leaves every tab inactive.
			return tabIndex == activeTabIndex;
		}

		internal int IndexOf(PanelTab tab)
		{
			return tabs.IndexOf(tab);
		}

		public bool ActivateOnHover
		{
			get { return activateOnHover; }
			set { activateOnHover = value; }
		}
	}
}
