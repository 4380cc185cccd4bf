/*
 * Renders a captioned panel as HTML tables: an optional icon column, then a caption row and a body
 * row, styled by a named PanelStyle from configuration. AddCaption collects PanelCaption items and
 * SetBody accepts a single PanelBody. EndRender runs the child tags and then picks caption and
 * body render handlers for DoRender. A plain Caption string replaces the caption items with a text
 * caption. When the style has rounded-corner parameters, the caption and body get side borders and
 * image strips.
 */
using System.Collections.Generic;
using Galbenia.Web.Html;

namespace Galbenia.Web.Script.Content
{
	/// <summary>
	/// 表示面板容器
	/// </summary>
	[ChildType(typeof(PanelBody), typeof(PanelCaption), TypeName="PanelControl")]
	public class Panel : ContentControl
	{
		/// <summary>
		/// Name looked up in PanelSettings; null or empty means the default style.
		/// </summary>
		private string styleName;
		private PanelStyle panelStyle;

		private string caption;
		private PanelCaptionCollection captionList;
		private PanelBody panelBody;

		/// <summary>
		/// Tab bodies always need the client Panel object, even when no other client script is
		/// needed.
		/// </summary>
		protected override string GetScriptTypeName()
		{
			if (!NeedClientScript && !(panelBody is PanelTabs))
			{
				return null;
			}
			return "Panel";
		}

		/// <summary>
		/// Resolved on first access; an unknown style name throws here.
		/// </summary>
		internal PanelStyle PanelStyle
		{
			get
			{
				if (panelStyle == null)
				{
					panelStyle = PanelSettings.GetStyle(styleName);
				}
				return panelStyle;
			}
		}

		public string StyleName
		{
			get { return styleName; }
			set { styleName = value; }
		}

		public string Caption
		{
			get { return caption; }
			set { caption = value; }
		}

		public string Width
		{
			get { return Style.WidthWithUnit; }
			set { Style.WidthWithUnit = value; }
		}

		internal void AddCaption(PanelCaption item)
		{
			if (captionList == null)
			{
				captionList = new PanelCaptionCollection();
			}
			captionList.Add(item);
		}

		internal void SetBody(PanelBody body)
		{
			if (panelBody != null)
			{
				throw new ScriptException("Panel 中只能有一个 PanelBody");
			}
			panelBody = body;
		}

		private string iconSrc;

		public string IconSrc
		{
			get { return iconSrc; }
			set { iconSrc = value; }
		}

		private int iconWidth;

		public int IconWidth
		{
			get { return iconWidth; }
			set { iconWidth = value; }
		}

		private int iconHeight;

		public int IconHeight
		{
			get { return iconHeight; }
			set { iconHeight = value; }
		}

		private bool HasIcon
		{
			get { return !string.IsNullOrEmpty(iconSrc); }
		}

		protected override void InitScript()
		{
			base.InitScript();
			if (panelBody is PanelTabs)
			{
				PanelTabs tabs = (PanelTabs)panelBody;
				AddScriptProperty("activeTabIndex", tabs.ActiveTabIndex, 0);
				AddScriptProperty("tabCssClass", tabs.TabCssClass, 0);
				AddScriptProperty("activeTabCssClass", tabs.ActiveTabCssClass, 0);
				AddScriptProperty("activateOnHover", tabs.ActivateOnHover, true);
			}
		}

		/// <summary>
		/// With an icon, an outer table holds the icon in a top-aligned cell and the panel table in
		/// the next cell, and the CSS class goes on the outer table. Without an icon, the class
		/// goes on the panel table itself.
		/// </summary>
		protected override void BeginRender(HtmlTextWriter writer)
		{
			base.BeginRender(writer);
			bool hasIcon = HasIcon;
			string cssClass = HtmlUtils.JoinCssClass(PanelStyle.CssClass, this.CssClass);
			if (HasIcon)
			{
				writer.WriteBeginTable();
				writer.WriteTableAttribute(true);
				writer.WriteClassAttribute(cssClass);
				writer.WriteBeginTr();
				writer.WriteBeginTd(); writer.WriteVAlignAttribute(VAlign.Top);
				new Galbenia.Web.Html.Img(context.ConvertUrl(iconSrc), iconWidth, iconHeight, null, PanelStyle.IconCssClass).Render(writer);
				writer.WriteEndTag();
				writer.WriteBeginTd();
			}
			writer.WriteBeginTable();
			writer.WriteTableAttribute();
			if (!hasIcon)
			{
				writer.WriteClassAttribute(cssClass);
			}
		}

		/// <summary>
		/// InvokeBody runs before the handlers are chosen in both branches: in the text-caption
		/// branch as the body handler, and otherwise up front, because GetCaptionRenderHandler and
		/// GetBodyRenderHandler read captionList and panelBody. The three extra end tags close the
		/// icon layout's td, tr and outer table.
		/// </summary>
		protected override void EndRender(HtmlTextWriter writer)
		{
			Style.BorderCollapse = "collapse";
			base.EndRender(writer);
			if (!string.IsNullOrEmpty(caption))
			{
				DoRender(writer, RenderTextCaption, InvokeBody);
			}
			else
			{
				InvokeBody(writer);
				if (panelBody is PanelTabs && !NeedClientScript)
				{
					writer.WriteIdAttribute(ClientID);
				}
				DoRender(writer, GetCaptionRenderHandler(), GetBodyRenderHandler());
			}
			if (HasIcon)
			{
				writer.WriteEndTag();
				writer.WriteEndTag();
				writer.WriteEndTag();
			}
		}

		/// <summary>
		/// Rounded-corner styles wrap the caption list with the top corner strip. Returns null when
		/// no captions were added, which leaves out the caption row.
		/// </summary>
		private RenderHandler GetCaptionRenderHandler()
		{
			if (captionList != null)
			{
				if (!PanelStyle.IsRoundedCorner)
				{
					return RenderCaptionList;
				}
				return RenderRoundedCornerCaptionList;
			}
			return null;
		}

		private RenderHandler GetBodyRenderHandler()
		{
			if (panelBody != null)
			{
				return RenderPanelBody;
			}
			return null;
		}

		delegate void RenderHandler(HtmlTextWriter writer);

		/// <summary>
		/// Writes the caption row, then the body row; with rounded corners the body is wrapped in a
		/// bordered div and followed by a bottom strip row. The final end tag closes the panel
		/// table opened in BeginRender, so it runs even when both handlers are null.
		/// </summary>
		private void DoRender(HtmlTextWriter writer, RenderHandler doRenderCaption, RenderHandler doRenderBody)
		{
			if (doRenderCaption != null)
			{
				writer.WriteBeginTr();
				writer.WriteBeginTd();
				writer.WriteClassAttribute(PanelStyle.CaptionCssClass);
				doRenderCaption(writer);
				writer.WriteEndTag();
				writer.WriteEndTag();
			}
			if (doRenderBody != null)
			{
				writer.WriteBeginTr();
				writer.WriteBeginTd();
				bool isRoundedCorner = PanelStyle.IsRoundedCorner;
				if (!isRoundedCorner)
				{
					writer.WriteClassAttribute(PanelStyle.BodyCssClass);
				}
				else
				{
					writer.WriteBeginDiv();
					writer.WriteClassAttribute(PanelStyle.BodyCssClass);
					RenderRoundedCornerBorder(writer);
				}
				doRenderBody(writer);
				if (isRoundedCorner)
				{
					writer.WriteEndTag();
				}
				writer.WriteEndTag();
				writer.WriteEndTag();
				if (isRoundedCorner)
				{
					writer.WriteBeginTr();
					writer.WriteBeginTd();
					RenderRoundedCornerLine(writer, "_bottom_");
					writer.WriteEndTag();
					writer.WriteEndTag();
				}
			}
			writer.WriteEndTag();
		}

		private void RenderTextCaption(HtmlTextWriter writer)
		{
			writer.WriteBeginDiv();
			writer.WriteClassAttribute(HtmlUtils.JoinCssClass(PanelStyle.CaptionLeftCssClass, PanelStyle.CaptionTextCssClass));
			writer.WriteText(caption);
			writer.WriteEndInlineTag();
		}

		private RoundedCornerProps roundedCornerProps;
		private RoundedCornerProps RoundedCornerProps
		{
			get
			{
				if (roundedCornerProps == null)
				{
					roundedCornerProps = new RoundedCornerProps(this.PanelStyle.RoundedCornerParams);
				}
				return roundedCornerProps;
			}
		}

		/// <summary>
		/// Writes the top strip, then a side-bordered div around the captions.
		/// </summary>
		private void RenderRoundedCornerCaptionList(HtmlTextWriter writer)
		{
			RenderRoundedCornerLine(writer, "_top_");
			writer.WriteBeginDiv();
			RenderRoundedCornerBorder(writer);
			RenderCaptionList(writer);
			writer.WriteEndTag();
		}

		private void RenderRoundedCornerBorder(HtmlTextWriter writer)
		{
			CssStyleCollection css = new CssStyleCollection();
			css.BorderLeft = RoundedCornerProps.Border;
			css.BorderRight = RoundedCornerProps.Border;
			writer.WriteStyleAttribute(css.Value);
		}

		/// <summary>
		/// Three nested divs draw the left, right and centre images, named from the style's image
		/// path plus the prefix: _top_ gives ..._top_left.gif, _top_right.gif and _top_center.gif.
		/// Size sets the side padding and the strip height.
		/// </summary>
		private void RenderRoundedCornerLine(HtmlTextWriter writer, string prefix)
		{
			CssStyleCollection css = new CssStyleCollection();
			writer.WriteBeginDiv();
			css.Background = string.Format("url({0}) no-repeat", context.ConvertUrl(this.RoundedCornerProps.Images + prefix + "left.gif"));
			css.PaddingLeft = this.RoundedCornerProps.Size;
			writer.WriteStyleAttribute(css.Value);
			css = new CssStyleCollection();
			writer.WriteBeginDiv();
			css.Background = string.Format("url({0}) no-repeat right 0px", Context.ConvertUrl(this.RoundedCornerProps.Images + prefix + "right.gif"));
			css.PaddingRight = this.RoundedCornerProps.Size;
			writer.WriteStyleAttribute(css.Value);
			css = new CssStyleCollection();
			writer.WriteBeginDiv();
			css.Background = string.Format("url({0}) repeat-x", Context.ConvertUrl(this.RoundedCornerProps.Images + prefix + "center.gif"));
			css.HeightWithUnit = this.RoundedCornerProps.Size;
			css.FontSize = 0;
			writer.WriteStyleAttribute(css.Value);
			writer.WriteEndTag();
			writer.WriteEndTag();
			writer.WriteEndTag();
		}

		/// <summary>
		/// A single caption goes in one div, left-aligned with the left caption class, and any
		/// other alignment is set to right. Several captions go in a full-width table: one cell for
		/// all left captions, sized by the first left one; one cell per centre caption; and a
		/// right-aligned cell for all right captions.
		/// </summary>
		private void RenderCaptionList(HtmlTextWriter writer)
		{
			if (captionList.Count == 1)
			{
				writer.WriteBeginDiv(); PanelCaption c = captionList[0];
				if (c.Align == HAlign.Left)
				{
					writer.WriteClassAttribute(PanelStyle.CaptionLeftCssClass);
				}
				else
				{
					writer.WriteAlignAttribute("right");
				}
				c.RenderTag(writer);
				writer.WriteEndTag();
				return;
			}
			writer.WriteBeginTable();
			writer.WriteTableAttribute();
			writer.WriteWidthAttribute("100%");
			writer.WriteBeginTr();
			PanelCaption left = captionList.FirstLeft;
			writer.WriteBeginTd(); writer.WriteClassAttribute(GetPanelCaptionLeftCssClass(left)); if (left != null) writer.WriteWidthAttribute(left.Width);
			RenderCaptionList(writer, HAlign.Left);
			writer.WriteEndTag();
			if (captionList.FirstCenter != null)
			{
				foreach (PanelCaption c in captionList)
				{
					if (c.Align == HAlign.Center)
					{
						writer.WriteBeginTd(); writer.WriteClassAttribute(c.CssClass);
						c.RenderTag(writer);
						writer.WriteEndTag();
					}
				}
			}
			writer.WriteBeginTd();
			writer.WriteClassAttribute(HtmlUtils.JoinCssClass(PanelStyle.CaptionRightCssClass, GetPanelCaptionCssClass(captionList.FirstRight))); writer.WriteAlignAttribute(HAlign.Right);
			RenderCaptionList(writer, HAlign.Right);
			writer.WriteEndTag();
			writer.WriteEndTag();
			writer.WriteEndTag();
		}

		/// <summary>
		/// Tab captions drop the style's left caption class, but the first left caption's own class
		/// is still added.
		/// </summary>
		private string GetPanelCaptionLeftCssClass(PanelCaption firstLeft)
		{
			string value = PanelStyle.CaptionLeftCssClass;
			if (firstLeft is PanelTabCaption)
			{
				value = null;
			}
			return HtmlUtils.JoinCssClass(value, GetPanelCaptionCssClass(firstLeft));
		}

		private static string GetPanelCaptionCssClass(PanelCaption panelCaption)
		{
			if (panelCaption == null)
				return null;
			else
				return panelCaption.CssClass;
		}

		/// <summary>
		/// Renders, in list order, only the captions with the given alignment.
		/// </summary>
		private void RenderCaptionList(HtmlTextWriter writer, HAlign align)
		{
			foreach (PanelCaption c in captionList)
			{
				if (c.Align == align)
				{
					c.RenderTag(writer);
				}
			}
		}

		private void RenderPanelBody(HtmlTextWriter writer)
		{
			if (panelBody != null)
			{
				panelBody.RenderTag(writer);
			}
		}
	}

	/// <summary>
	/// Caption list with lookups for the first caption of each alignment; each lookup returns null
	/// when none matches.
	/// </summary>
	class PanelCaptionCollection : List<PanelCaption>
	{
		public PanelCaption FirstLeft
		{
			get { return GetFirst(HAlign.Left); }
		}

		public PanelCaption FirstCenter
		{
			get { return GetFirst(HAlign.Center); }
		}

		public PanelCaption FirstRight
		{
			get { return GetFirst(HAlign.Right); }
		}

		private PanelCaption GetFirst(HAlign align)
		{
			foreach (PanelCaption item in this)
			{
				if (item.Align == align)
				{
					return item;
				}
			}
			return null;
		}
	}
}
