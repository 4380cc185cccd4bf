/*
 * A toolbar item that renders an empty div whose width comes from Width, which is 6 by default.
 */
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// ToolSpacer 工具栏上的按钮项 的摘要说明。
	/// </summary>
	public class ToolSpacer : ToolItem
  {
    protected override void Render(HtmlTextWriter writer)
    {
	    writer.WriteBeginDiv();
	    // Width is written even when it is zero or negative, unlike the positive-only checks in
	    // RenderSeperator.
	    style.Width = width;
	    writer.WriteStyleAttribute(style.Value);
	    writer.WriteEndTag();
    }

    private int width = 6;
    /// <summary>
    /// 宽度，单位：px
    /// </summary>
    public int Width
    {
	    get
	    {
		    return width;
	    }
	    set
	    {
		    width = value;
	    }
    }
  }
}
