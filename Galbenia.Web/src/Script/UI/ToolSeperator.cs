/*
 * A separator item, together with the static RenderSeperator that ToolBar also uses for its group
 * and trailing separators.
 */
using System.Web.UI;
using Galbenia.Web.Script;

namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// ToolSeperator 工具栏上的按钮项 的摘要说明。
	/// </summary>
	public class ToolSeperator : ToolItem
  {
    protected override void Render(HtmlTextWriter writer)
    {
	    // Passes no page and no background image, so RenderSeperator never needs a page here.
	    RenderSeperator(writer, Visible, "ToolSeperator", null, null, 0, 0);
    }

    internal static void RenderSeperator(HtmlTextWriter writer, bool visible, string className, PageTag page, string bgImage, int width, int height)
    {
	    writer.WriteBeginDiv();
	    writer.WriteVisibleAttribute(visible);
	    writer.WriteClassAttribute(className);
	    CssStyleCollection style = new CssStyleCollection();
	    // page is used only for a background image; width and height go into the style only when
	    // they are positive.
	    if (bgImage != null && bgImage.Length > 0)
	    {
		    style.BackgroundImageUrl = page.GetWebResourceUrl(bgImage);
	    }
	    if (width > 0)
	    {
		    style.Width = width;
	    }
	    if (height > 0)
	    {
		    style.Height = height;
	    }
	    writer.WriteStyleAttribute(style.Value);
	    writer.WriteEndTag();
    }
  }
}
