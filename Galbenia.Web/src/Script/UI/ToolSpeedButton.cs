/*
 * A toolbar item with an optional icon to the left of a text span; its CSS class and its script
 * type are both "ToolSpeedButton".
 */
using System.Drawing;
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// ToolSpeedButton 工具栏速按钮 的摘要说明。
	/// </summary>
	public class ToolSpeedButton : ToolItem
  {
    private const string cToolSpeedButton = "ToolSpeedButton";
	
    public override string GetCssClass()
    {
	    return cToolSpeedButton;
    }

    protected override string GetScriptTypeName()
    {
	    return cToolSpeedButton;
    }

    protected override void Render(HtmlTextWriter writer)
    {
	    // The icon is checked first because RenderImg throws when it gets no image.
	    if (icon != null && icon.Length > 0)
	    {
		    RenderImg(writer, null, icon, null, 0, 0);
	    }
	    writer.WriteBeginSpan();
	    writer.WriteClassAttribute("ToolSpeedText");
	    writer.WriteText(text);
	    writer.WriteEndTag();
    }

    public override void RegisterInitScript(HtmlTextWriter writer)
    {
	    base.RegisterInitScript (writer);
	    // After registering its own init script, it invokes its tag body, so nested content runs
	    // during script registration.
	    InvokeBody(writer);
    }

	private string icon;
	/// <summary>
	/// 图标，插在文本的左边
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
  }
}
