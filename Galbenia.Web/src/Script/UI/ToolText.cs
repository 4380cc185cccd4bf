/*
 * A toolbar item that writes its text in a div, styled from the font size, colour, bold and click
 * settings. ToolLink and ToolDropDownBox reuse it, and its script type is "ToolItem".
 */
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// ToolText 工具栏上的按钮项 的摘要说明。
	/// </summary>
	public class ToolText : ToolItem
  {
	protected override string GetScriptTypeName()
	{
		return "ToolItem";
	}

	protected override void Render(HtmlTextWriter writer)
    {
	    InitStyle();
	    writer.WriteBeginDiv();
	    writer.WriteStyleAttribute(style.Value);
	    writer.WriteText(text);
	    writer.WriteEndTag();
    }

	/// <summary>
	/// Only non-default values go into the style: FontSize 0, an empty FontColor and a false
	/// BoldFont leave those entries untouched, and a non-empty OnClick sets the pointer cursor.
	/// </summary>
	protected void InitStyle()
	{
		if (this.FontSize != 0) style.FontSize = FontSize;
		if (!string.IsNullOrEmpty(this.FontColor)) style.Color = FontColor;
		if (this.BoldFont) style.BoldFont = BoldFont;
		if (!string.IsNullOrEmpty(this.OnClick))
		{
			style.Cursor = "pointer";
		}
	}

	private string text;
	/// <summary>
	/// 显示的文本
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

	private int fontSize;
	/// <summary>
	/// 文本字体大小
	/// </summary>
	public int FontSize
	{
		get
		{
			return fontSize;
		}
		set
		{
			fontSize = value;
		}
	}

	private string fontColor;
	/// <summary>
	/// 文本字体颜色
	/// </summary>
	public string FontColor
	{
		get
		{
			return fontColor;
		}
		set
		{
			fontColor = value;
		}
	}

	private bool boldFont;
	/// <summary>
	/// 是否加粗字体
	/// </summary>
	public bool BoldFont
	{
		get
		{
			return boldFont;
		}
		set
		{
			boldFont = value;
		}
	}
  }
}
