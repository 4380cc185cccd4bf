/*
 * The base for the toolbar items. An item finds its ToolBar through its parent, joins the bar's
 * Items when its tag runs, and derives its ID from the bar ID and either its Name or its position.
 * It sends param, drop-down menu, click handler and shortcut to client script. Subclasses render
 * their content inside the div that ToolBar.RenderItems writes for them, share RenderImg for
 * choosing an image source, and write into a shared style collection.
 */
using System.Web.UI;
using Galbenia.Web.Script;

namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// ToolItem 工具条按钮或者菜单 的摘要说明。
	/// </summary>
	public abstract class ToolItem : ScriptControl
	{
		public virtual string GetCssClass()
		{
			return _cssClass;
		}

		/// <summary>
		/// Does not call base.InitScript; the subclasses shown call this one first and then add
		/// their own properties.
		/// </summary>
		protected override void InitScript()
		{
			AddScriptProperty("param", param);
			AddScriptProperty("dropDownMenuId", dropDownMenu);
			AddScriptEvent("click", onClick);
			AddScriptProperty("shortcut", shortcut, Shortcut.None);
		}

		public override void RegisterInitScript(HtmlTextWriter writer)
		{
			// The item's ID, which comes from GetID, is passed as both arguments.
			string id = ID;
			RegisterInitScript(id, id);
		}

		public override void DoTag(HtmlTextWriter writer)
		{
			// Adds this item to the enclosing bar; the ToolBar lookup throws ScriptTagException
			// when the tag is not inside a ToolBar.
			ToolBar.Items.Add(this);
		}

		private bool enabled = true;
		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;
			}
		}

		private ToolBar ToolBar
		{
			get
			{
				if (parent== null || !(parent is ToolBar))
				{
					throw new ScriptTagException("该标签必须在 <ToolBar> 标签中使用");
				}
				return (ToolBar)this.parent;
			}
		}

		private string name;
		/// <summary>
		/// 如果使用这个参数，最好它是可用变量的形式，如Name1 ,name3，以便在js中直接引用变量进行操作
		/// 例如var Make1="Make1"，以后凡引用变量的地方使用Make1对象，不用在使用id获得该对象
		/// 如果同时存在Name和InternalId属性，则Id就是InternalId属性的值
		/// 如果不存在InternalId属性，则ID就是RealName
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		/// <summary>
		/// 实际名称
		/// </summary>
		public string RealName
		{
			get
			{
				ToolBar toolBar = ToolBar;
				// Example: bar ID "tb" with Name "save" gives "tb_save"; an unnamed item at index
				// 2 in Items gives "tb_item2", so unnamed IDs depend on the order items were
				// added.
				return toolBar.ID + "_" + (name != null && name.Length > 0 ? name: ("item" + toolBar.Items.IndexOf(this)));
			}
		}

		protected override string GetID()
		{
			// A non-empty InternalID takes precedence and uses the base ID; otherwise the ID comes
			// from RealName.
			return (InternalID != null && InternalID.Length > 0) ? base.GetID() : RealName;
		}

		private string hint;
		/// <summary>
		/// 提示信息
		/// </summary>
		public string Hint
		{
			get
			{
				return hint;
			}
			set
			{
				hint = value;
			}
		}

		private bool beginGroup;
		/// <summary>
		/// 分组开始（添加分割线，或者隔一个空格）
		/// </summary>
		public bool BeginGroup
		{
			get
			{
				return beginGroup;
			}
			set
			{
				beginGroup = value;
			}
		}

		private string onClick;
		/// <summary>
		/// 点击事件
		/// </summary>
		public string OnClick
		{
			get
			{
				return onClick;
			}
			set
			{
				onClick = value;
			}
		}

		private object param;
		/// <summary>
		/// 一个静态参数
		/// </summary>
		public object Param
		{
			get
			{
				return param;
			}
			set
			{
				param = value;
			}
		}

		private HAlign align;
		public HAlign Align
		{
			get
			{
				return align;
			}
			set
			{
				align = value;
			}
		}

		private string dropDownMenu;
		/// <summary>
		/// 下拉菜单名字
		/// </summary>
		public string DropDownMenu
		{
			get
			{
				return dropDownMenu;
			}
			set
			{
				dropDownMenu = value;
			}
		}

		private Shortcut shortcut;
		/// <summary>
		/// 快捷键
		/// </summary>
		public Shortcut Shortcut
		{
			get
			{
				return shortcut;
			}
			set
			{
				shortcut = value;
			}
		}

		protected void RenderImg(HtmlTextWriter writer, string imageSrc, string image, 
			string skinImage, int width, int height)
		{
			RenderImg(writer, imageSrc, image, skinImage, width, height, null);
		}

		/// <summary>
		/// 内部用，用来设置图片的皮肤名
		/// </summary>
		internal string SkinName
		{
			set
			{
				skinName = value;
			}
		}

		protected void RenderImg(HtmlTextWriter writer, string imageSrc, string image, 
			string skinImage, int width, int height, string cursor)
		{
			// The order of precedence is imageSrc, then skinImage, then image; if all three are
			// empty, MissingAttributeException is thrown.
			bool isWebImage = (imageSrc != null && imageSrc.Length > 0);
			bool isSkinImage = (skinImage != null && skinImage.Length > 0);
			if (!isWebImage && !isSkinImage && (image == null || image.Length == 0))
			{
				throw new MissingAttributeException("Icon 或 Image");
			}
			writer.WriteBeginImg();
			if (width > 0)
			{
				writer.WriteWidthAttribute(width);
			}
			if (height > 0)
			{
				writer.WriteHeightAttribute(height);
			}
			writer.WriteAlignAttribute("absmiddle");
			// imageSrc goes through Context.ConvertUrl, a skin image is resolved with the skin
			// name set through SkinName, and image becomes the page's web resource URL.
			writer.WriteSrcAttribute(isWebImage ? Context.ConvertUrl(imageSrc) : 
				(isSkinImage ? Page.GetSkinResourceUrl(skinName, skinImage) : Page.GetWebResourceUrl(image)));
			if (cursor != null && cursor.Length > 0)
			{
				// The cursor is stored in the shared style field, so it stays set for any later
				// write of this item's style.
				style.Cursor = cursor;
			}
			writer.WriteStyleAttribute(style.Value);
			writer.WriteEndTag();
		}

		private string _cssClass = string.Empty;
		/// <summary>
		/// 附加的 CSS类属性
		/// </summary>
		public string CssClass
		{
			get
			{
				return _cssClass;
			}
			set
			{
				_cssClass = value;
			}
		}

		/// <summary>
		/// Shared by RenderImg and the subclasses. CssStyle feeds its additional value, and
		/// subclasses set width, height, font and cursor on it before writing style.Value.
		/// </summary>
		protected CssStyleCollection style = new CssStyleCollection();
		
		/// <summary>
		/// 当前标签的额外 Style 属性
		/// </summary>
		public string CssStyle
		{
			get
			{
				return style.AdditionalValue;
			}
			set
			{
				style.AdditionalValue = value;
			}
		}

		private string skinName;
	}
}
