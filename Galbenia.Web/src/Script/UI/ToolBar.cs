/*
 * A toolbar control that collects ToolItem children and renders them in two groups. Left-aligned
 * items go in a rows div, optionally led by a drag handle; right-aligned items go in a floated
 * div, led by the bar's Text. Items join Items through ToolItem.DoTag or AddItem, and EndRender
 * reads them only after the body has been invoked. Separators come from
 * ToolSeperator.RenderSeperator, using the bar's separator image and size, and subclasses change
 * the look by overriding the CSS class hooks.
 */
namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// ToolBar 工具栏的摘要说明。
	/// </summary>
	[ChildType(new System.Type[]
                {
                    typeof(ToolItem),
                },
                TypeName = "ToolItem")]
	public class ToolBar : WebControlEx
	{
		protected override string GetScriptTypeName()
		{
			return cToolBar;
		}

        private const string cToolBar = "ToolBar";
        
        protected override string GetCssClass()
        {
	        // Gives "ToolBar", or "ToolBar ToolBarNoBottomLine" when ShowBottomLine is false.
	        string result = (cToolBar);
            if (!showBottomLine)
            {
                result += " ToolBarNoBottomLine";
            }
            return result;
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
	        base.BeginRender (writer);
	        writer.WriteBeginDiv();
        }

        // Filters Items by alignment into a new collection and keeps their order. Items whose
        // Align is neither Left nor Right fall into neither of the groups EndRender asks for, so
        // they are not rendered.
        private ToolItemCollection GetItems(HAlign align)
        {
	        ToolItemCollection items = new ToolItemCollection();
	        foreach (ToolItem item in this.items)
            {
                if (item.Align == align)
                {
                    items.Add(item);
                }
            }
	        return items;
        }

        private bool showHandle = true;
        /// <summary>
        /// 拖拉左边手柄
        /// </summary>
        public bool ShowHandle
        {
            get
            {
                return showHandle;
            }
            set
            {
                showHandle = value;
            }
        }

        private bool showBottomLine = true;
        /// <summary>
        /// 显示底部线
        /// </summary>
        public bool ShowBottomLine
        {
            get
            {
                return showBottomLine;
            }
            set
            {
                showBottomLine = value;
            }
        }

        private string text;
        /// <summary>
        /// 工具栏文本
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

        private string bgImage;
        /// <summary>
        /// 背景图片
        /// </summary>
        public string BgImage
        {
            get
            {
                return bgImage;
            }
            set
            {
                bgImage = value;
            }
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
	        base.EndRender (writer);
	        // The body runs before GetItems reads Items, so items that add themselves through
	        // ToolItem.DoTag during it are included.
	        InvokeBody(writer);
            writer.WriteBeginDiv();
            writer.WriteClassAttribute("CustomToolBarRows");
            // Height is written on the rows div only when it is positive; zero or a negative value
            // writes no height.
            if (Height > 0)
            {
                writer.WriteHeightAttribute(Height);
            }
            ToolItemCollection partItems = GetItems(HAlign.Left);
            ToolItemCollection rightPartItems = GetItems(HAlign.Right);
            // The left group gets the handle (when ShowHandle is set) and a trailing separator
            // only if a right group exists. The right group gets the text, with no handle and no
            // trailing separator.
            RenderItems(writer, partItems, showHandle, false, rightPartItems.Count > 0);
            writer.WriteEndTag();
            writer.WriteBeginDiv();
            writer.WriteClassAttribute("FloatRight");
            RenderItems(writer, rightPartItems, false, true, false);
            writer.WriteEndTag();
            // Closes the outer div opened in BeginRender.
            writer.WriteEndTag();
        }

        private ToolItemCollection items = new ToolItemCollection();

        /// <summary>
        /// 按钮项集合
        /// </summary>
        public ToolItemCollection Items
        {
            get
            {
                return items;
            }
        }

        /// <summary>
        /// 宽度
        /// </summary>
        public string Width
        {
            get
            {
                return Style.WidthWithUnit;
            }
            set
            {
                Style.WidthWithUnit = value;
            }
        }

        /// <summary>
        /// 高度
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
        /// 使用的 分割符的图片
        /// </summary>
        public string SeperatorBgImage
        {
            get
            {
                return seperatorBgImage;
            }
            set
            {
                seperatorBgImage = value;
            }
        }
        private string seperatorBgImage;

        /// <summary>
        /// 分割符的宽度
        /// </summary>
        public int SeperatorWidth
        {
            get
            {
                return seperatorWidth;
            }
            set
            {
                seperatorWidth = value;
            }
        }
        private int seperatorWidth;

        /// <summary>
        /// 分割符的高度
        /// </summary>
        public int SeperatorHeight
        {
            get
            {
                return seperatorHeight;
            }
            set
            {
                seperatorHeight = value;
            }
        }
        private int seperatorHeight;

        private int itemSpacing = 1;

        /// <summary>
        /// 按钮项之间的空格，如果设置，则对所有按钮项都有效
        /// </summary>
        public int ItemSpacing
        {
            get
            {
                return itemSpacing;
            }
            set
            {
                itemSpacing = value;
            }
        }

        // Writes one group: an optional handle, an optional text div with id ClientID + "_text",
        // then each item in a div that carries its id, visibility, enabled state, CSS class and
        // hint, with the item's own tag inside. Example: items [A, B with BeginGroup] with
        // renderLastSeperator true give A, separator, B, separator.
        private void RenderItems(HtmlTextWriter writer, ToolItemCollection partItems,
	        bool showTheHandle, bool renderText, bool renderLastSeperator)
        {
	        if (showTheHandle)
	        {
		        writer.WriteBeginDiv();
		        writer.WriteClassAttribute(GetToolBarHandleCssClass());
		        writer.WriteEndTag();
	        }
            if (renderText && !string.IsNullOrEmpty(text))
            {
                writer.WriteBeginDiv();
                writer.WriteClassAttribute("ToolBarText");
                writer.WriteIdAttribute(ClientID + "_text");
                writer.WriteText(text);
                writer.WriteEndTag();
            }
	        for (int i=0, count=partItems.Count; i<count; i++)
	        {
		        ToolItem item = partItems[i];
		        if (item.BeginGroup)
		        {
			        // The group separator takes the item's visibility, so hiding an item also
			        // hides the separator in front of it.
			        ToolSeperator.RenderSeperator(writer, item.Visible, 
				        GetToolSeperatorCssClass(), Page, seperatorBgImage, seperatorWidth, seperatorHeight);
		        }

		        writer.WriteBeginDiv();
		        writer.WriteIdAttribute(item.ClientID);
		        writer.WriteVisibleAttribute(item.Visible);
		        writer.WriteEnabledAttribute(item.Enabled);
		        writer.WriteClassAttribute(item.GetCssClass());
		        writer.WriteTitleAttribute(item.Hint);
		        item.RenderTag(writer);
		        writer.WriteEndTag();

		        // Written only after the last item, so an empty group writes no trailing separator
		        // even when one is requested.
		        if (renderLastSeperator && i==count-1)
		        {
			        ToolSeperator.RenderSeperator(writer, true, 
				        GetToolSeperatorCssClass(), Page, seperatorBgImage, seperatorWidth, seperatorHeight);
		        }
	        }
        }

        // LargeToolBar and CustomToolBar override this; CustomToolBar's null result is passed
        // straight to WriteClassAttribute.
        protected virtual string GetToolBarHandleCssClass()
	    {
		    return "ToolBarHandle";
	    }
        virtual protected string GetToolSeperatorCssClass()
		{
			return "ToolSeperator";
		}

        // Sets Parent before adding the item. ToolItem reads its parent to find the bar, for
        // RealName and DoTag, and throws when the parent is not a ToolBar.
        public void AddItem(ToolItem item)
        {
	        item.Parent = this;
            items.Add(item);
        }
	}
}
