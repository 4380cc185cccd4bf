/*
 * A toolbar item that renders a large icon with optional caption text and passes the caption and
 * the ShowPage value to its client script. Its CSS class and its script type are both
 * "LargeToolButton".
 */
using System.Web.UI;
using Galbenia.Web.Script;

namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// LargeToolButton 工具栏上的大按钮 的摘要说明。
	/// </summary>
	public class LargeToolButton : ToolItem
  {
    private const string cLargeToolButton = "LargeToolButton";
	
    public override string GetCssClass()
    {
	    return cLargeToolButton;
    }

    protected override string GetScriptTypeName()
    {
	    return cLargeToolButton;
    }

    protected override void InitScript()
    {
	    base.InitScript ();
	    AddScriptProperty("text", text);
	    AddScriptProperty("showPage", showPage);
    }

    protected override void Render(HtmlTextWriter writer)
    {
	    // Only the image argument is given, so an empty Icon makes RenderImg throw
	    // MissingAttributeException.
	    RenderImg(writer, null, icon, null, 0, 0);
	    // The caption span is written only for non-empty text; otherwise the icon renders alone.
	    if (text != null && text.Length > 0)
	    {
		    writer.WriteBeginSpan();
		    writer.WriteClassAttribute("LargeToolButtonText");
		    writer.WriteText(text);
		    writer.WriteEndTag();
	    }
    }
	private string icon;
	/// <summary>
	/// 图标
	/// </summary>
	public string Icon
	{
		get
		{
			return icon;
		}
		set
		{
			icon = value;
		}
	}
	private string text;
	/// <summary>
	/// 文本
	/// </summary>
	public string Text
	{
		get
		{
			return text;
		}
		set
		{
			text = value;
		}
	}

    private string showPage;
    public string ShowPage
    {
        get
        {
            return showPage;
        }
        set
        {
            showPage = value;
        }
    }
  }
}
