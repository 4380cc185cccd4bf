/*
 * Caption tag that must sit directly in a Panel: DoTag records the panel and registers the
 * caption, and DoRender later writes the optional text span followed by the child content.
 */
namespace Galbenia.Web.Script.Content
{
	[ChildType(TypeName="Control")]
	public class PanelCaption : ContentTag
	{
		private Panel panel;
		private HAlign align;
		private string text;
		private string width;

		public override void DoTag(HtmlTextWriter writer)
		{
			if (parent == null || !(parent is Panel))
			{
				throw new ScriptTagException("请把 <PanelCaption> 标签放到 <Panel> 标签内");
			}
			panel = (Panel)parent;
			panel.AddCaption(this);
		}

		protected override void DoRender(HtmlTextWriter writer)
		{
			if (!string.IsNullOrEmpty(text))
			{
				// Relies on panel having been set by DoTag; the span uses the panel style's
				// caption text class.
				writer.WriteBeginSpan(); writer.WriteClassAttribute(panel.PanelStyle.CaptionTextCssClass);
				writer.WriteText(text);
				writer.WriteEndTag();
			}
			InvokeBody(writer);
		}

		public HAlign Align
		{
			get { return align; }
			set { align = value; }
		}
		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		public string Width
		{
			get { return width; }
			set { width = value; }
		}
	}
}
