/*
 * Renders an img tag. Its source is Src converted through the context, or Url resolved as a web
 * resource; when neither is set, a blank.gif placeholder is used. The client script object
 * "Image", and with it a client ID, exists only when NeedClientScript holds. Setting a click or
 * double-click handler forces that.
 */
using System;

namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// 图片
	/// </summary>
	public class Image : WebControl
	{
		/// <summary>
		/// Src
		/// </summary>
		public string Src
		{
			get
			{
				return src;
			}
			set
			{
				src = value;
			}
		}
		private string src;

		/// <summary>
		/// Url
		/// </summary>
		public string Url
		{
			get
			{
				return url;
			}
			set
			{
				url = value;
			}
		}
		private string url;

		/// <summary>
		/// 对齐方式
		/// </summary>
		public ImageAlign Align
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
		private ImageAlign align;

		/// <summary>
		/// 水平对齐方式
		/// </summary>
		public HAlign HAlign
		{
			get
			{
				return hAlign;
			}
			set
			{
				hAlign = value;
			}
		}
		private HAlign hAlign;

		/// <summary>
		/// Width
		/// </summary>
		public int Width
		{
			get
			{
				return Style.Width;
			}
			set
			{
				Style.Width = value;
			}
		}

		/// <summary>
		/// Height
		/// </summary>
		public int Height
		{
			get
			{
				return Style.Height;
			}
			set
			{
				Style.Height = value;
			}
		}

		/// <summary>
		/// OnClick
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
		private string onClick;

		/// <summary>
		/// OnDblClick
		/// </summary>
		public string OnDblClick
		{
			get
			{
				return onDblClick;
			}
			set
			{
				onDblClick = value;
			}
		}
		private string onDblClick;

		/// <summary>
		/// 获取用于脚本定义的类型名
		/// </summary>
		/// <returns></returns>
		protected override string GetScriptTypeName()
		{
			// With no need for client script, there is no script type, so no client object is
			// created.
			if (!NeedClientScript)
				return null;

			return "Image";
		}

		/// <summary>
		/// 客户端ID
		/// </summary>
		public override string ClientID
		{
			get
			{
				// The client ID is null in the same case, so no id ties the element to a script
				// object.
				if (!NeedClientScript)
					return null;
				return base.ClientID;
			}
		}

		/// <summary>
		/// 是否需要客户端脚本支持
		/// </summary>
		internal override bool NeedClientScript
		{
			get
			{
				// A non-empty click or double-click handler makes client script required even when
				// the base control does not need it.
				return base.NeedClientScript || !string.IsNullOrEmpty(onClick) || !string.IsNullOrEmpty(onDblClick);
			}
		}

		internal static void CheckImageSrc(string src)
		{
			// Only a Src starting with '#' is rejected. For example, "#logo.png" throws, while
			// null and "img/logo.png" pass.
			if (src != null && src.StartsWith("#"))
			{
				throw new ArgumentException("图片地址“"+src+"”以#开头是不对的");
			}
		}

		/// <summary>
		/// 输出控件开始部分
		/// </summary>
		protected override void BeginRender(HtmlTextWriter writer)
		{
			base.BeginRender(writer);
			if (string.IsNullOrEmpty(src) && string.IsNullOrEmpty(url))
			{
				// The placeholder is assigned to the src field itself, so later reads of Src and
				// the "src" script property return it too.
				src = Page.GetGalbeniaWebResourceUrl("skins/ui/icons/blank.gif");
			}
			else
			{
				// This runs only when Src or Url is set. When only Url is set, src is null and
				// passes the check.
				CheckImageSrc(src);
			}
			writer.WriteBeginImg();
			// Src takes precedence when both are set. Only Src goes through context.ConvertUrl;
			// Url is resolved through PageInfo.
			writer.WriteSrcAttribute(!string.IsNullOrEmpty(src) ? context.ConvertUrl(src) : context.PageInfo.GetWebResourceUrl(url));
			writer.WriteAlignAttribute(HtmlTextWriter.ImageAlignToString(align));
		}

		/// <summary>
		/// 输出控件结束部分
		/// </summary>
		protected override void EndRender(HtmlTextWriter writer)
		{
			if (!string.IsNullOrEmpty(OnClick) || !string.IsNullOrEmpty(OnDblClick))
			{
				// A pointer cursor marks the image as clickable. It is set before the base end
				// call so it is in the style when the base runs.
				Style.Cursor = "pointer";
			}
			base.EndRender(writer);
			writer.WriteEndInlineTag();
		}

		/// <summary>
		/// 初始化脚本
		/// </summary>
		protected override void InitScript()
		{
			base.InitScript();
			AddScriptProperty("src", src);
			AddScriptEvent("click", onClick);
			AddScriptEvent("dblClick", onDblClick);
		}
	}
}
