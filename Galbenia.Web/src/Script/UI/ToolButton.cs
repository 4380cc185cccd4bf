using System.Web.UI;
using Galbenia.Web.Script;

namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// ToolButton 工具栏上的按钮项 的摘要说明。
	/// </summary>
	public class ToolButton : ToolItem
  {
    private const string cToolButton = "ToolButton";

    public override string GetCssClass()
    {
	    // A Name is also added as a CSS class, e.g. Name "save" gives "ToolButton save".
	    return (Name != null && Name.Length > 0) ? "ToolButton " + Name : cToolButton;
    }

    protected override string GetScriptTypeName()
    {
	    return cToolButton;
    }

    protected override void Render(HtmlTextWriter writer)
    {
	    // Width and height 0 skip the size attributes, so the image keeps its own size.
	    RenderImg(writer, iconSrc, icon, skinIcon, 0, 0);
    }
	
	private string skinIcon;
	/// <summary>
	/// 皮肤图像
	/// </summary>
	public string SkinIcon
	{
		get
		{
			return skinIcon;
		}
		set
		{
			skinIcon = value;
		}
	}

	private string iconSrc;
	/// <summary>
	/// 图片源文件的绝对地址，最为灵活
	/// 调用该属性时，必须包含合适的引用路径，如下面的引用是错误：
	/// IconSrc = "icon/save.png"
	/// 正确时如下所示：
	/// IconSrc = "~/icon/save.png"
	/// </summary>
	public string IconSrc
	{
		get
		{
			return iconSrc;
		}
		set
		{
			iconSrc = value;
		}
	}

	private string icon;
	/// <summary>
	/// 需要处于同一个工程中的图像资源文件名
	/// 引用该图像文件时，处理比较特殊，写法为(假设引用icon文件夹下面的 save.png文件)：
	/// Icon = "web:icon.save.png"
	/// 写法中，包含一个掺入服务器端的引用web:,如果引用的图像没有在任何文件夹中，则
	/// 引用时省略前边的 “.”分割符
	/// 该属性特别适合当一个平台（操作系统，或者UI框架）需要两份文件的情况，该方法是解决该类问题
	/// 的最简洁方法之一
	/// 可以在 绝对地址读取前打开该文件的存在与否，以后根据需要进行选择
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

	private bool pushed;
	/// <summary>
	/// 是否光亮显示
	/// </summary>
	public bool Pushed
	{
		get
		{
			return pushed;
		}
		set
		{
			pushed = value;
		}
	}
  }
}
