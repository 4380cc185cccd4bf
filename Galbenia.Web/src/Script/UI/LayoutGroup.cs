/*
 * Renders a group of labelled controls as HTML tables, either in one row per group (HPanel) or one
 * row per item (VPanel). Items are stored as LayoutItem pairs through AddItem. DoTag checks the
 * nesting level before running the body. BeginRender opens an optional alignment table, then
 * either a size div or a flex div, then the main table. EndRender writes spacer rows and the
 * items, then closes those tags in reverse order. A VPanel whose items are all non-empty HPanels
 * becomes one grid, with each HPanel drawn as a padded row. A PanelContainer registers itself with
 * its parent panel, and the caption row draws it later; its presence turns on the caption and the
 * border.
 */
using System;
using System.Collections.Generic;
using Galbenia.Common;
using Galbenia.Web.Html;

namespace Galbenia.Web.Script.UI
{
    /// <summary>
    /// Pairs an optional label with the control it describes. Both values are fixed at
    /// construction.
    /// </summary>
    class LayoutItem
    {
        private string label;
        private IWebControl control;
        internal LayoutItem(string label, IWebControl control)
        {
            this.label = label;
            this.control = control;
        }

        internal string Label
        {
            get
            {
                return label;
            }
        }

        /// <summary>
        /// A null or empty label counts as no label. DoRenderGroup then picks one of the "NoLabel"
        /// cell classes and writes no label text.
        /// </summary>
        internal bool HasLabel
        {
            get
            {
                return !string.IsNullOrEmpty(label);
            }
        }

        internal IWebControl Control
        {
            get
            {
                return control;
            }
        }
    }

    /// <summary>
    /// LayoutGroup
    /// </summary>
    public class LayoutGroup : WebControl, ILayoutGroup
    {
        LayoutDirection direction;
        List<LayoutItem> items = new List<LayoutItem>();
        bool showBorder;
        int width;
        int height;
        string caption;
        /// <summary>
        /// Set in BeginRender and read in EndRender, so EndRender must run after BeginRender on the
        /// same instance to close the outer table's three tags.
        /// </summary>
        bool hasOuterTable;
        HAlign hAlign;
        VAlign vAlign;
        /// <summary>
        /// Kept in step with vAlign by the VAlign setter. When true, plain (non-group) item cells
        /// are top-aligned.
        /// </summary>
        bool forceVAlignTop;
        /// <summary>
        /// Filled by PanelContainer.DoTag through SetPanelContainer. Any non-null value makes
        /// HasCaption, and so ShowBorder, true.
        /// </summary>
        PanelContainer panelContainer;
        /// <summary>
        /// Starts at 1. CheckLevel changes it only when the level limit is on and the parent is an
        /// ILayoutGroup.
        /// </summary>
        int level = 1;

        internal LayoutGroup(LayoutDirection direction)
        {
            this.direction = direction;
        }

        /// <summary>
        /// A later call replaces the earlier container, so only the last registered one is drawn in
        /// the caption row.
        /// </summary>
        public void SetPanelContainer(PanelContainer value)
        {
            panelContainer = value;
        }
        /// <summary>
        /// Limit checks apply only when LayoutMaxLevel is positive. Level is the parent's level
        /// plus one, so this must run before children render; otherwise they would read a stale
        /// parent level.
        /// </summary>
        protected void CheckLevel()
        {
            // With the limit off, level is never updated, so Level reads 1 for every group however
            // deep it sits.
            if (Settings.LayoutMaxLevel <= 0)
            {
                return;
            }
            if (Parent is ILayoutGroup)
            {
                ILayoutGroup parent = (ILayoutGroup)Parent;
                // For example, with LayoutMaxLevel 3, a parent at level 3 gives this group level 4
                // and the check below throws.
                level = parent.Level + 1;

                if (Level > Settings.LayoutMaxLevel)
                {
                    throw new ScriptTagException(string.Format("HPanel/VPanel标签嵌套层级不能超过{0}层，当前Panel层级为{1},请优化布局。"
                        , Settings.LayoutMaxLevel, Level));
                }
            }
        }

        public int Level
        {
            get
            {
                return level;
            }
        }

        /// <summary>
        /// 增加项
        /// </summary>
        public void AddItem(string label, IWebControl control)
        {
            items.Add(new LayoutItem(label, control));
        }

        protected override string GetScriptTypeName()
        {
            // A null type name means no client-side object is declared for this group.
            if (!NeedClientScript)
            {
                return null;
            }
            return "LayoutGroup";
        }

        public override void DoTag(HtmlTextWriter writer)
        {
            // The level is settled before InvokeBody, so any child that reads Parent.Level during
            // the body sees this group's final value.
            CheckLevel();
            InvokeBody(writer);
            base.DoTag(writer);
        }

        /// <summary>
        /// 开始输出标记
        /// </summary>
        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);

            // Only a top-level group wraps itself in an alignment table; nested groups are aligned
            // by the parent's cell attributes.
            hasOuterTable = (vAlign != VAlign.None || hAlign != HAlign.None) && !(Parent is LayoutGroup);
            bool hasSize = HasSize;
            bool hasWidth = width > 0;

            // The outer table stretches to 100% width only when a horizontal alignment is set and
            // no fixed width exists. It stretches to 100% height only for a vertical alignment.
            // Its single cell carries the align and valign attributes.
            if (hasOuterTable)
            {
                writer.WriteBeginTable();
                writer.WriteTableAttribute(0, 0, 0);
                if (hAlign != HAlign.None && !hasWidth)
                {
                    writer.WriteWidthAttribute("100%");
                }
                if (vAlign != VAlign.None)
                {
                    writer.WriteHeightAttribute("100%");
                }
                writer.WriteBeginTr();
                writer.WriteBeginTd();
                writer.WriteWidthAttribute("100%");
                writer.WriteHeightAttribute("100%");
                writer.WriteAlignAttribute(hAlign);
                writer.WriteVAlignAttribute(vAlign);
            }

            //加DIV包装设置尺寸
            if (hasSize)
            {
                writer.WriteBeginDiv();
                // ShowBorder is also true whenever there is a caption or a panel container, so
                // those groups get the border class on the div.
                bool hasBorder = ShowBorder;
                if (hasBorder)
                {
                    writer.WriteClassAttribute("LayoutGroupBorder");
                }
                else
                {
                    writer.WriteClassAttribute("LayoutGroupBlock");
                }
                CssStyleCollection css = new CssStyleCollection();
                if (hasWidth)
                {
                    css.Width = width;
                }
                // A fixed height also sets overflow to auto, so content taller than the box
                // scrolls instead of spilling out.
                if (height > 0)
                {
                    css.Height = height;
                    css.Overflow = "auto";
                }
                // With an outer table the cell does the horizontal aligning, so the div sets
                // text-align only when there is no outer table.
                if (!hasOuterTable)
                {
                    css.TextAlign = hAlign;
                }
                //隐藏时设置为不可见
                if (hasBorder || height > 0)
                {
                    if (!Visible)
                    {
                        css.Visible = false;
                    }
                }
                writer.WriteStyleAttribute(css.Value);
            }

            // Groups directly under a PageTag or FlexBlock that have no size div get a LayoutBlock
            // div instead. EndRender closes it under the same test.
            if (!hasSize && CheckParentIsFlex())
            {
                writer.WriteBeginDiv();
                writer.WriteClassAttribute("LayoutBlock");
            }

            string cssClass = "";
            // When a size div exists, the border class is already on the div, so the table gets
            // only the user CssClass.
            if (!hasSize)
            {
                if (ShowBorder || HasCaption)
                {
                    cssClass = "LayoutGroupBorder";
                }
            }
            if (!string.IsNullOrEmpty(CssClass))
            {
                cssClass = HtmlUtils.JoinCssClass(cssClass, CssClass);
            }
            writer.WriteBeginTable();
            writer.WriteClassAttribute(cssClass);
            // A sized group with a caption lets its table fill the div's width, so the caption row
            // spans the whole box.
            if (hasSize && HasCaption)
            {
                writer.WriteWidthAttribute("100%");
            }
            writer.WriteTableAttribute(0, 0, 0);
            // In standards mode a fixed-width right-aligned table floats right, because the align
            // attribute alone does not move it there.
            if (BrowserHelper.Install.IsStandard && hasWidth && hAlign == HAlign.Right)
            {
                writer.WriteStyleAttribute("float:right");
            }
            else if (hAlign == HAlign.Right)
            {
                writer.WriteAlignAttribute("right");
            }

        }

        private bool CheckParentIsFlex()
        {
            return Parent is PageTag || Parent is FlexBlock;
        }

        /// <summary>
        /// Either dimension being positive is enough. Zero or negative values mean no size div.
        /// </summary>
        private bool HasSize
        {
            get
            {
                return width > 0 || height > 0;
            }
        }
        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
        }
        private static void DoRenderVSpacer(HtmlTextWriter writer)
        {
            DoRenderVSpacer(writer, "LayoutGroupVSpacer");
        }
        /// <summary>
        /// Writes an empty one-cell row whose CSS class gives the vertical gap.
        /// </summary>
        private static void DoRenderVSpacer(HtmlTextWriter writer, string cssClass)
        {
            writer.WriteBeginTr();
            writer.WriteBeginTd();
            writer.WriteClassAttribute(cssClass);
            writer.WriteEndTag();
            writer.WriteEndTag();
        }
        /// <summary>
        /// The closing tags mirror BeginRender in reverse: the table, then the flex or size div,
        /// then the outer table's td, tr and table.
        /// </summary>
        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);

            bool hasBorder = ShowBorder;
            // A caption row writes its own spacer in DoRenderCaption, so the leading spacer is
            // added here only for a border without a caption.
            if (hasBorder && !HasCaption)
            {
                DoRenderVSpacer(writer);
            }
            else if (!hasBorder && direction == LayoutDirection.Horz)
            {
                // An unbordered horizontal group placed directly on the page or inside a VPanel
                // also gets a leading spacer row.
                if (Parent == this.Page || (Parent is VPanel))
                {
                    DoRenderVSpacer(writer);
                }
            }

            DoRender(this, writer);

            if (hasBorder)
            {
                DoRenderVSpacer(writer);
            }

            // Closes the main table opened at the end of BeginRender.
            writer.WriteEndTag();

            // These tests repeat BeginRender's conditions from Width, Height and Parent. The tags
            // balance only if none of these change between the two calls.
            if (!HasSize && CheckParentIsFlex())
            {
                writer.WriteEndTag();
            }
            if (HasSize)
            {
                writer.WriteEndTag();
            }
            if (this.hasOuterTable)
            {
                writer.WriteEndTag();
                writer.WriteEndTag();
                writer.WriteEndTag();
            }
        }

        /// <summary>
        /// A vertical group whose items are all horizontal groups is rendered as one grid. Each row
        /// gets padded to the widest row's column count, for example rows of 2 and 3 items both
        /// take 3 columns.
        /// </summary>
        private static void DoRender(LayoutGroup group, HtmlTextWriter writer)
        {
            int maxColumn = 0;
            if (group.Direction == LayoutDirection.Vert)
            {
                // The flag turns true for any item that is not a LayoutGroup, or that is a
                // vertical one. Grid mode needs it to stay false.
                bool hasHorzGroup = false;
                foreach (LayoutItem item in group.Items)
                {
                    if (item.Control is LayoutGroup)
                    {
                        LayoutGroup horzGroup = (LayoutGroup)item.Control;
                        if (horzGroup.Direction == LayoutDirection.Horz)
                        {
                            maxColumn = Math.Max(maxColumn, horzGroup.Items.Count);
                        }
                        else
                        {
                            hasHorzGroup = true;
                        }
                    }
                    else
                    {
                        hasHorzGroup = true;
                    }
                }
                // maxColumn is above zero only if some HPanel has at least one item. A VPanel of
                // empty HPanels falls back to ordinary rendering.
                if (maxColumn > 0 && !hasHorzGroup)
                {
                    // In grid mode one caption spans the whole grid. Each HPanel row then goes
                    // through DoRenderGroup directly, not through its own RenderTag, so it writes
                    // no table of its own.
                    DoRenderCaption(group, writer, maxColumn);

                    // The first row is drawn without the vertical-space classes, and every later
                    // row gets them.
                    bool hasVSpace = false;
                    foreach (LayoutItem item in group.Items)
                    {
                        if (item.Control is LayoutGroup)
                        {
                            LayoutGroup subGroup = (LayoutGroup)item.Control;
                            // A hidden VPanel hides each of its rows before they are written.
                            if (!group.Visible)
                            {
                                subGroup.Visible = false;
                            }
                            if (subGroup.Direction == LayoutDirection.Horz)
                            {
                                DoRenderGroup(subGroup, writer, maxColumn, hasVSpace);
                            }
                            if (!hasVSpace)
                            {
                                hasVSpace = true;
                            }
                        }
                    }
                }
                else
                {
                    DoRenderGroup(group, writer, 0, false);
                }
            }
            else
            {
                DoRenderGroup(group, writer, 0, false);
            }
        }

        /// <summary>
        /// For example, ("LayoutItemControl", "LayoutItemControlVSpace", true) joins both classes,
        /// while false returns the first class unchanged, which may be null.
        /// </summary>
        private static string GetItemCssClass(string cssClass, string vSpaceCssClass, bool hasVSpace)
        {
            if (hasVSpace)
            {
                cssClass = HtmlUtils.JoinCssClass(cssClass, vSpaceCssClass);
            }
            return cssClass;
        }


        /// <summary>
        /// Writes the caption row, then two cells per item: a label cell when control.ShowLabel is
        /// true, and a control cell. A horizontal group puts all of its items in one tr. A vertical
        /// group opens a tr for each item.
        /// </summary>
        private static void DoRenderGroup(LayoutGroup group, HtmlTextWriter writer, int maxColumn, bool hasVSpace)
        {
            DoRenderCaption(group, writer, maxColumn);

            bool vertLayout = group.Direction == LayoutDirection.Vert;
            if (!vertLayout)
            {
                writer.WriteBeginTr();
                writer.WriteVisibleAttribute(group.Visible);
                // In grid mode this row is the only element the HPanel gets, so the row carries
                // the group's client ID and its init script.
                if (maxColumn > 0 && group.NeedClientScript)
                {
                    writer.WriteIdAttribute(group.ClientID);
                    group.RegisterInitScript(writer);
                }
            }
            int colSpanCount = 0;
            int index = 0;
            foreach (LayoutItem item in group.Items)
            {
                IWebControl control = item.Control;
                // Hiding runs before visibility is read, so a hidden group writes every item's
                // cells as hidden.
                if (!group.Visible)
                {
                    control.Visible = false;
                }
                bool itemIsVisible = control.Visible;
                bool firstItem = index == 0;
                if (vertLayout)
                {
                    writer.WriteBeginTr();
                    writer.WriteVisibleAttribute(itemIsVisible);
                    // In a vertical group every item after the first gets the vertical-space
                    // classes. In a horizontal group the value passed in from DoRender stays for
                    // the whole row.
                    hasVSpace = !firstItem;
                }
                bool showLabel = control.ShowLabel;
                if (showLabel)
                {
                    writer.WriteBeginTd();
                    if (vertLayout)
                    {
                        writer.WriteAlignAttribute("right");
                    }
                    bool hasItemLabel = item.HasLabel;
                    // The first item without a label gets its own class, and later unlabelled
                    // items get LayoutItemNoLabel.
                    string cssClass = hasItemLabel ? "LayoutItemLabel" : firstItem ? "LayoutFirstItemNoLabel" : "LayoutItemNoLabel";
                    writer.WriteClassAttribute(cssClass);
                    if (!vertLayout)
                    {
                        writer.WriteVisibleAttribute(itemIsVisible);
                    }
                    if (hasItemLabel)
                    {
                        if (hasVSpace)
                        {
                            writer.WriteBeginInlineTag("div");
                            writer.WriteClassAttribute("LayoutItemLabelVSpace");
                        }
                        // Spaces become &nbsp; so that a label of several words stays on one line.
                        string label = StringUtils.Replace(item.Label, " ", "&nbsp;", StringComparison.Ordinal);
                        // When a label click handler is set, the label text is wrapped in a
                        // LabelLink anchor before it is written.
                        if (!string.IsNullOrEmpty(control.OnLabelClick))
                        {
                            A a = new A("javascript:;", label, null, null, "LabelLink");
                            label = a.Render();
                        }
                        writer.WriteInlineLabel(label, control.ClientID, control.AccessKey, control.Visible, false, null, item.Control.LabelStyle, item.Control.LabelCssClass, control.LabelHint, "_label");
                        if (hasVSpace)
                        {
                            writer.WriteEndInlineTag(false);
                        }
                    }
                    writer.WriteEndInlineTag();
                }
                bool isChildGroup = control is LayoutGroup;
                writer.WriteBeginTd();
                string readOnlyCssClass = "LayoutItemControl";
                if (!showLabel)
                {
                    // With no label cell, the control cell also carries the label class.
                    readOnlyCssClass = HtmlUtils.JoinCssClass("LayoutItemLabel", readOnlyCssClass);
                }
                // Child groups get no base class, only the vertical-space class when hasVSpace is
                // true.
                string cssClass2 = GetItemCssClass(isChildGroup ? null : readOnlyCssClass, "LayoutItemControlVSpace", hasVSpace);
                writer.WriteClassAttribute(cssClass2);
                // Every item occupies two cells, a label and a control; with no label the control
                // cell spans both.
                int colSpan = showLabel ? 0 : 2;
                if (!vertLayout)
                {
                    writer.WriteVisibleAttribute(itemIsVisible);

                    // Every horizontal group is cast to HPanel here, and the group's own ColSpan
                    // widens each of its items, not just one.
                    int itemColSpan = ((HPanel)group).ColSpan;

                    if (itemColSpan > 1)
                    {
                        // For example, ColSpan 3 adds 5 to the span, and the extra 2 columns count
                        // toward the padding.
                        colSpan += itemColSpan * 2 - 1;
                        colSpanCount += itemColSpan - 1;
                    }
                    else
                    {
                        if (isChildGroup && control is HPanel)
                        {
                            HPanel hPanel2 = (HPanel)control;

                            if (hPanel2.ColSpan > 1)
                            {
                                // For example, a child HPanel with ColSpan 2 and a label gets
                                // colspan 3; with its label cell that makes 4 cells, which is two
                                // columns. Without a label it gets colspan 4.
                                colSpan = hPanel2.ColSpan * 2 - (showLabel ? 1 : 0);
                                colSpanCount += hPanel2.ColSpan - 1;
                                // Reset here so the child does not apply its span again when it
                                // renders as a group itself.
                                hPanel2.ColSpan = 1;
                            }
                        }
                    }
                }
                else
                {
                    // Cells in a vertical group are marked with a _vert attribute instead of
                    // getting span handling.
                    writer.WriteAttribute("_vert", true);
                }
                if (colSpan > 0)
                {
                    writer.WriteAttribute("colspan", colSpan);
                }
                if (isChildGroup)
                {
                    LayoutGroup subGroup = (LayoutGroup)control;
                    // A nested group without a size div is aligned by this cell. A sized one
                    // aligns its content through its own div's text-align, because a nested group
                    // never has an outer table.
                    if (!subGroup.HasSize)
                    {
                        writer.WriteAlignAttribute(subGroup.HAlign, false);
                    }
                    writer.WriteVAlignAttribute(subGroup.VAlign);
                }
                else
                {
                    // Plain controls are always left-aligned, and top-aligned only when the
                    // group's VAlign was set to Top.
                    writer.WriteAlignAttribute("left");
                    if (group.forceVAlignTop)
                    {
                        writer.WriteVAlignAttribute(VAlign.Top);
                    }
                }

                try
                {
                    control.RenderTag(writer);
                }
                catch (Exception ex)
                {
                    // Any other exception is wrapped in a ScriptException that keeps its message
                    // and the original as the inner exception.
                    ScriptException se;
                    if (ex is ScriptException)
                    {
                        se = ex as ScriptException;
                    }
                    else
                    {
                        se = new ScriptException(ex.Message, ex);
                    }
                    // Attaches the failing control's location to the error, unless the control is
                    // a nested group, which sets its own.
                    if (!(control is LayoutGroup) && se.Location == null)
                    {
                        se.Location = control.Location;
                    }
                    throw se;
                }

                // Closes the control cell. A vertical group also closes that item's row here.
                writer.WriteEndTag();
                if (vertLayout)
                {
                    writer.WriteEndTag();
                }
                index++;
            }
            if (!vertLayout)
            {

                // Pads a short row with an empty cell so every row fills maxColumn columns of two
                // cells each.
                int emptyCol = maxColumn - group.Items.Count - colSpanCount;
                if (emptyCol > 0)
                {
                    writer.WriteBeginTd();
                    writer.WriteAttribute("colspan", emptyCol * 2);
                    writer.WriteEndTag();
                }
                // Closes the single row that a horizontal group opened before its items.
                writer.WriteEndTag();
            }
        }
        /// <summary>
        /// 输出标题
        /// </summary>
        private static void DoRenderCaption(LayoutGroup group, HtmlTextWriter writer, int maxColumn)
        {
            // Without a caption text or a panel container nothing is written, not even the spacer
            // row.
            if (!group.HasCaption)
            {
                return;
            }
            bool hasContainer = group.panelContainer != null;
            writer.WriteBeginTr();
            writer.WriteBeginTd();
            writer.WriteClassAttribute("LayoutGroupCaption");
            if (maxColumn == 0)
            {
                // Without a shared grid, the caption spans the group's own columns: the item count
                // when horizontal, otherwise one.
                maxColumn = group.Direction == LayoutDirection.Horz ? group.Items.Count : 1;
            }
            // A horizontal group with no items ends up with 0 here and gets no colspan.
            if (maxColumn > 0)
            {
                writer.WriteAttribute("colspan", maxColumn * 2);
            }
            // With a container, a nested one-row table puts the caption text in the left cell and
            // the container in the right cell.
            if (hasContainer)
            {
                writer.WriteBeginTable();
                writer.WriteTableAttribute();
                writer.WriteWidthAttribute("98%");
                writer.WriteBeginTBody();
                writer.WriteBeginTr();
                writer.WriteBeginTd();
            }

            writer.WriteAlignAttribute(HAlign.Left, false);
            writer.WriteText(group.Caption);
            // Closes the cell holding the caption text. That is the inner cell when there is a
            // container, and the caption cell itself otherwise.
            writer.WriteEndTag();
            if (hasContainer)
            {
                writer.WriteBeginTd();
                group.panelContainer.RenderTagWithoutScript(writer);
                writer.WriteEndTag();
                // Closes the inner tr, tbody and table, then the outer caption cell, in that
                // order.
                writer.WriteEndTag();
                writer.WriteEndTag();
                writer.WriteEndTag();
                writer.WriteEndTag();
            }
            writer.WriteEndTag();
            // The caption row is always followed by a spacer row.
            DoRenderVSpacer(writer);
        }

        internal LayoutDirection Direction
        {
            get
            {
                return direction;
            }
        }

        /// <summary>
        /// Returns the live list, so callers see and share every change made through AddItem.
        /// </summary>
        internal List<LayoutItem> Items
        {
            get
            {
                return items;
            }
        }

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
        /// A caption or a panel container always implies a border.
        /// </summary>
        public bool ShowBorder
        {
            get
            {
                return showBorder || HasCaption;
            }
            set
            {
                showBorder = value;
            }
        }

        protected bool HasCaption
        {
            get
            {
                return !string.IsNullOrEmpty(caption) || panelContainer != null;
            }
        }

        public string Caption
        {
            get
            {
                return caption;
            }
            set
            {
                caption = value;
            }
        }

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

        public VAlign VAlign
        {
            get
            {
                return vAlign;
            }
            set
            {
                // Remembers an explicit Top so that plain child cells are top-aligned too.
                forceVAlignTop = value == VAlign.Top;
                vAlign = value;
            }
        }
    }

    /// <summary>
    /// HPanel
    /// </summary>
    [ChildTypeAttribute(TypeName = "Control")]
    public class HPanel : LayoutGroup
    {
        public HPanel() : base(LayoutDirection.Horz)
        {

        }

        /// <summary>
        /// Defaults to 0. Only values above 1 widen cells, and a parent HPanel rendering this panel
        /// as a child item resets it to 1 after using it.
        /// </summary>
        private int colSpan;

        public int ColSpan
        {
            get
            {
                return colSpan;
            }
            set
            {
                colSpan = value;
            }
        }

    }

    /// <summary>
    /// VPanel
    /// </summary>
    [ChildTypeAttribute(TypeName = "Control")]
    public class VPanel : LayoutGroup
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public VPanel()
            : base(LayoutDirection.Vert)
        {

        }
    }
    /// <summary>
    /// PanelContainer
    /// </summary>
    [ChildTypeAttribute(TypeName = "Control")]
    public class PanelContainer : WebControl
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public PanelContainer()
        {
            // Container content is right-aligned and clipped, since it sits beside the caption
            // text in the caption row.
            this.Style.TextAlign = HAlign.Right;
            this.Style.Overflow = "hidden";
        }

        private LayoutGroup Panel
        {
            get
            {
                // Valid only directly inside an HPanel or VPanel; DoTag registers the container
                // with that panel and does not render it, because the panel's caption row renders
                // it later.
                if (parent == null || (!(parent is LayoutGroup)))
                {
                    throw new ScriptTagException("<PanelContainer> 标签只能在 <VPanel或HPanel> 标签中使用");
                }
                return (LayoutGroup)parent;
            }
        }

        public override void DoTag(HtmlTextWriter writer)
        {
            // Registers only and writes nothing; the output comes later from the panel's caption
            // row through RenderTagWithoutScript.
            Panel.SetPanelContainer(this);
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginDiv();
            writer.WriteClassAttribute("LayoutGroupContainer");
        }

        protected override void EndRender(HtmlTextWriter writer)
        {

            // The body is written after base.EndRender but before the div closes, so the
            // container's contents end up inside the LayoutGroupContainer div.
            base.EndRender(writer);
            InvokeBody(writer);
            writer.WriteEndTag();
        }
    }
}
