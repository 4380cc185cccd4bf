/*
 * A toolbar image item with a required width, a default height of 20 and an optional navigation
 * URL for its client script. Rendering is delegated to ToolItem.RenderImg, which chooses between
 * ImageSrc, SkinImage and Image. The CSS class is "ToolImage", plus the Name when one is set.
 */
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// 工具栏上的图片
	/// </summary>
	public class ToolImage : ToolItem
	{
        private const string cToolImage = "ToolImage";

        public override string GetCssClass()
        {
            // Example: Name "logo" gives "ToolImage logo"; a null or empty Name gives "ToolImage".
            return !string.IsNullOrEmpty(Name) ? "ToolImage " + Name : cToolImage;
        }

        protected override string GetScriptTypeName()
        {
            return cToolImage;
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("navigateUrl", navigateUrl);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // A Width of zero or less throws MissingAttributeException before anything is written,
            // so every ToolImage has to set Width.
            if (width <= 0)
            {
                throw new MissingAttributeException("Width");
            }
            // The pointer cursor is requested only when OnClick is set, and RenderImg writes it
            // into the item's style. The source is ImageSrc first, then SkinImage, then Image; if
            // all three are empty, RenderImg throws.
            RenderImg(writer, imageSrc, image, skinImage, width, height, string.IsNullOrEmpty(OnClick) ? null : "pointer");
        }

        private string skinImage;
        /// <summary>
        /// 皮肤图像
        /// </summary>
        public string SkinImage
        {
            get
            {
                return skinImage;
            }
            set
            {
                skinImage = value;
            }
        }

        private string imageSrc;
        /// <summary>
        /// 图片源文件的绝对地址，最为灵活
        /// 调用该属性时，必须包含合适的引用路径，如下面的引用是错误：
        /// ImageSrc = "icon/save.png"
        /// 正确时如下所示：
        /// ImageSrc = "~/icon/save.png"
        /// </summary>
        public string ImageSrc
        {
            get
            {
                return imageSrc;
            }
            set
            {
                imageSrc = value;
            }
        }

        private string image;
        /// <summary>
        /// 需要处于同一个工程中的图像资源文件名
        /// 引用该图像文件时，处理比较特殊，写法为(假设引用icon文件夹下面的 save.png文件)：
        /// Image = "web:icon.save.png"
        /// 写法中，包含一个掺入服务器端的引用web:,如果引用的图像没有在任何文件夹中，则
        /// 引用时省略前边的 “.”分割符
        /// 该属性特别适合当一个平台（操作系统，或者UI框架）需要两份文件的情况，该方法是解决该类问题
        /// 的最简洁方法之一
        /// 可以在 绝对地址读取前打开该文件的存在与否，以后根据需要进行选择
        /// </summary>
        public string Image
        {
            get
            {
                return image;
            }
            set
            {
                image = value;
            }
        }

	    private int width;
	    /// <summary>
	    /// 宽度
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

	    /// <summary>
	    /// Defaults to 20, so the img gets a height attribute unless Height is set to zero or less.
	    /// </summary>
	    private int height = 20;
	    /// <summary>
	    /// 高度
	    /// </summary>
	    public int Height
	    {
		    get
		    {
			    return height;
		    }
		    set
		    {
			    height = value;
		    }
	    }

        /// <summary>
        /// Used only as the "navigateUrl" script property; Render does not read it.
        /// </summary>
        private string navigateUrl;
        /// <summary>
        /// 点击图片跳转的网址
        /// </summary>
        public string NavigateUrl
        {
            get
            {
                return navigateUrl;
            }
            set
            {
                navigateUrl = value;
            }
        }
	}
}
