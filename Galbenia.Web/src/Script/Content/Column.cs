/*
 * Defines the column tags of a grid: an abstract base column that joins the enclosing GridView
 * when its tag runs, then writes one header cell and one body cell per row, with class, width,
 * alignment and nowrap attributes, around content from the concrete column. The concrete columns
 * render plain or memo text, dates, links, checkboxes, radio buttons, row numbers or nested tag
 * bodies. Hidden columns render nothing. An expandable column puts this row's detail collection
 * into an extra table row. Per-row state comes from the grid's CurRowIndex and the row data value,
 * so a column renders correctly only while the grid walks its rows. Server events let handlers
 * replace a cell's CSS class or a text column's formatted text.
 */
using System;
using System.AttributeModel;
using Galbenia.Web.Html;
using System.Collections;

namespace Galbenia.Web.Script.Content
{
    #region 事件定义
    /// <summary>
    /// 格式化文本事件参数类
    /// </summary>
    public class FormatTextEventArgs : EventArgs
    {
        private object value;
        private string text;

        /// <summary>
        /// Text starts as the value's ToString, or an empty string for null, so a handler that
        /// never sets Text still leaves a usable default.
        /// </summary>
        internal FormatTextEventArgs(object value)
        {
            this.value = value;

            text = value != null ? value.ToString() : string.Empty;
        }

        /// <summary>
        /// 值
        /// </summary>
        public object Value
        {
            get
            {
                return value;
            }
        }

        /// <summary>
        /// 返回的文本
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                // Format handlers replace the text here; TextColumn writes whatever value remains
                // after every handler has run.
                text = value;
            }
        }
    }

    /// <summary>
    /// 列呈现事件参数
    /// </summary>
    public class ColumnRenderingEventArgs : EventArgs
    {
        private object rowData;
        private int rowIndex;
        private string textCssClass;

        /// <summary>
        /// The class received here is already the row class joined with the column's own CssClass.
        /// </summary>
        internal ColumnRenderingEventArgs(object rowData, int rowIndex, string textCssClass)
        {
            this.rowData = rowData;
            this.rowIndex = rowIndex;
            this.textCssClass = textCssClass;
        }

        /// <summary>
        /// 行数据
        /// </summary>
        public object RowData
        {
            get
            {
                return rowData;
            }
        }

        /// <summary>
        /// 本行序号
        /// </summary>
        public int RowIndex
        {
            get
            {
                return rowIndex;
            }
        }

        /// <summary>
        /// 表格文本的 Css class
        /// </summary>
        public string TextCssClass
        {
            get
            {
                return textCssClass;
            }
            set
            {
                // Whatever a rendering handler leaves here replaces the whole joined class for
                // this cell.
                textCssClass = value;
            }
        }
    }
    #endregion

    /// <summary>
    /// 抽象列控件类
    /// </summary>
    public abstract class CustomColumn : ContentTag
    {
        #region 事件
        /// <summary>
        /// This static key stores and looks up rendering handlers in each column's ServerEvents
        /// list, so every column instance uses the same key.
        /// </summary>
        private static readonly object EventColumnRendering = new object();
        /// <summary>
        /// 列呈现事件委托
        /// </summary>
        public delegate void ColumnRenderingEventHandler(object sender, ColumnRenderingEventArgs e);

        /// <summary>
        /// 列呈现事件
        /// </summary>
        public event ColumnRenderingEventHandler OnServerRendering
        {
            add
            {
                this.ServerEvents.AddHandler(EventColumnRendering, value);
            }
            remove
            {
                this.ServerEvents.RemoveHandler(EventColumnRendering, value);
            }
        }
        #endregion

        #region 字段
        /// <summary>
        /// 所属表格对象
        /// </summary>
        protected GridView gridView;
        private string caption;
        private string width;
        private HAlign headerAlign;
        private HAlign textAlign;
        /// <summary>
        /// Middle is the default, so every body cell gets a valign attribute even when TextVAlign
        /// is never set.
        /// </summary>
        private VAlign textVAlign = VAlign.Middle;
        private bool noWrap;
        private string name;

        /// <summary>
        /// These flags separate "never set" from an explicit value that equals the enum default.
        /// Without them the getters could not fall back to GetDefaultHeaderAlign and
        /// GetDefaultTextAlign.
        /// </summary>
        private bool headerAlignSetted;
        private bool textAlignSetted;
        /// <summary>
        /// -1 means not yet computed. VisibleIndex fills it in on first read.
        /// </summary>
        private int visibleIndex = -1;
        private string hintMenu;
        #endregion

        #region 类方法
        /// <summary>
        /// 列控件
        /// </summary>
        protected CustomColumn()
        {
        }
        /// <summary>
        /// Lets a column be built in code for a known grid without running its tag.
        /// </summary>
        internal CustomColumn(GridView gridView)
        {
            this.gridView = gridView;
        }

        /// <summary>
        /// 标签 Do 事件
        /// </summary>
        public override void DoTag(HtmlTextWriter writer)
        {
            // Running the column tag writes nothing. It finds the enclosing GridView and calls
            // AddColumn, which sets gridView again and appends this column. As a result, columns
            // keep their tag order.
            gridView = GetParent<GridView>();
            gridView.AddColumn(this);
        }
        #endregion

        #region 呈现
        /// <summary>
        /// 呈现列头
        /// </summary>
        internal void RenderHeader(HtmlTextWriter writer, string headerCssClass)
        {
            writer.WriteBeginTd();
            // Falls back to the "GridViewHeader" class when the grid has no HeaderCssClass.
            writer.WriteClassAttribute(string.IsNullOrEmpty(headerCssClass) ? "GridViewHeader" : headerCssClass);
            writer.WriteWidthAttribute(width);
            // Gives "center" unless HeaderAlign was set or a subclass overrides the default.
            writer.WriteAlignAttribute(GetHeaderAlign());
            DoRenderHeaderContent(writer);
            writer.WriteEndInlineTag(); // td
        }
        /// <summary>
        /// 呈现头的内容
        /// </summary>
        protected virtual void DoRenderHeaderContent(HtmlTextWriter writer)
        {
            // An empty caption writes a non-breaking space so the header cell still has content.
            writer.WriteText(string.IsNullOrEmpty(caption) ? "&nbsp;" : caption);
        }

        /// <summary>
        /// GridView calls this once per visible column per row. renderWidth is true only for the
        /// first row, and only when the header is hidden. The cell class starts as the row class
        /// joined with this column's CssClass, and a rendering handler may replace it.
        /// </summary>
        internal void RenderText(HtmlTextWriter writer, object rowData, bool renderWidth, string textCssClass)
        {
            writer.WriteBeginTd();
            string cssClass = HtmlUtils.JoinCssClass(textCssClass, CssClass);

            // The handler list is consulted only when the column has server events.
            if (HasServerEvents())
            {
                ColumnRenderingEventHandler handler = ServerEvents[EventColumnRendering] as ColumnRenderingEventHandler;
                if (handler != null)
                {
                    // The row index comes from the grid's current position, not from rowData.
                    ColumnRenderingEventArgs e = new ColumnRenderingEventArgs(rowData, gridView.CurRowIndex, cssClass);
                    handler(this, e);
                    cssClass = e.TextCssClass;
                }
            }

            writer.WriteClassAttribute(cssClass);
            if (renderWidth)
            {
                // Widths otherwise come from the header cells, so they are written here only when
                // the grid asks.
                writer.WriteWidthAttribute(this.Width);
            }
            writer.WriteAlignAttribute(GetTextAlign());
            writer.WriteVAlignAttribute(textVAlign);
            if (noWrap)
            {
                // The nowrap attribute is written only when NoWrap is true.
                writer.WriteAttribute("nowrap", noWrap);
            }

            // The cell content is written after all td attributes and before the closing tag.
            Render(writer);
            writer.WriteEndTag(); // td
        }

        /// <summary>
        /// 取得头对齐属性
        /// </summary>
        protected virtual string GetHeaderAlign()
        {
            if (!headerAlignSetted)
            {
                // Falls back to the overridable default, which is "center" here.
                return GetDefaultHeaderAlign();
            }
            return HtmlTextWriter.HAlignToString(headerAlign);
        }

        /// <summary>
        /// 取得文本对齐属性
        /// </summary>
        protected string GetTextAlign()
        {
            if (!textAlignSetted)
            {
                // The default here is null, which by the base method's contract means no align
                // attribute. CheckBoxColumn overrides it to "center".
                return GetDefaultTextAlign();
            }
            return HtmlTextWriter.HAlignToString(textAlign);
        }

        /// <summary>
        /// 取得头对齐属性
        /// </summary>
        protected virtual string GetDefaultHeaderAlign()
        {
            return "center";
        }

        /// <summary>
        /// 取得文本对齐属性的默认值, 如果返回 null, 则不写入对齐属性
        /// </summary>
        protected virtual string GetDefaultTextAlign()
        {
            return null;
        }
        #endregion

        #region 属性
        /// <summary>
        /// 标题文本
        /// </summary>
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

        /// <summary>
        /// 列宽
        /// </summary>
        public string Width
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
        /// 列头对齐
        /// </summary>
        public HAlign HeaderAlign
        {
            get
            {
                return headerAlign;
            }
            set
            {
                headerAlign = value;
                // Any assignment marks the alignment as explicit, even one equal to the enum's
                // default value.
                headerAlignSetted = true;
            }
        }

        /// <summary>
        /// 列文本对齐
        /// </summary>
        public HAlign TextAlign
        {
            get
            {
                return textAlign;
            }
            set
            {
                textAlign = value;
                textAlignSetted = true;
            }
        }

        /// <summary>
        /// 垂直对齐
        /// </summary>
        public VAlign TextVAlign
        {
            get
            {
                return textVAlign;
            }
            set
            {
                textVAlign = value;
            }
        }

        /// <summary>
        /// 不换行
        /// </summary>
        public bool NoWrap
        {
            get
            {
                return noWrap;
            }
            set
            {
                noWrap = value;
            }
        }
        #endregion

        /// <summary>
        /// Called by GridView.AddColumn so that row index and client id lookups reach the owning
        /// grid.
        /// </summary>
        internal void SetGridView(GridView gridView)
        {
            this.gridView = gridView;
        }

        /// <summary>
        /// Position among visible columns only, computed on first read and then cached. For
        /// example, with columns A visible, B hidden and C visible, C gets 1. A result of -1, for a
        /// column that is hidden or not in the grid, is not cached, so it is looked up again next
        /// time.
        /// </summary>
        internal int VisibleIndex
        {
            get
            {
                if (visibleIndex < 0)
                {
                    visibleIndex = gridView.VisibleIndexOf(this);
                }
                return visibleIndex;
            }
        }

        /// <summary>
        /// 一般用于用户的输入框名字
        /// </summary>
        public string Name
        {
            // An empty Name falls back to DataField. GridView uses Name as the client column name
            // and as the row attribute of a hidden column.
            get
            {
                if (!string.IsNullOrEmpty(name))
                {
                    return name;
                }
                return DataField;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// 菜单名
        /// </summary>
        public string HintMenu
        {
            get
            {
                return hintMenu;
            }
            set
            {
                hintMenu = value;
            }
        }

        /// <summary>
        /// Copies display settings onto another column. Alignments are copied only when set
        /// explicitly, so the target keeps its own defaults otherwise. NoWrap, Name and HintMenu
        /// are not copied.
        /// </summary>
        internal void AssignTo(CustomColumn column)
        {
            column.DataField = this.DataField;
            column.Caption = this.Caption;
            column.Width = this.Width;
            if (headerAlignSetted)
            {
                column.HeaderAlign = this.HeaderAlign;
            }
            if (textAlignSetted)
            {
                column.TextAlign = this.TextAlign;
            }
            column.TextVAlign = this.TextVAlign;
        }
    }

    /// <summary>
    /// 列控件
    /// </summary>
    [ChildType(typeof(Script.UI.SpacerBase), typeof(Galbenia.Web.Script.Content.Br), typeof(CustomText), typeof(Script.UI.Block), typeof(DataLink), typeof(DataImage), typeof(DataFloatHint), typeof(DataBookmark), typeof(LinkCommand), TypeName = "ColumnControl")]
    public class Column : CustomColumn, IFloatHintControl
    {
        #region 呈现
        /// <summary>
        /// 表格的呈现
        /// </summary>
        protected override void DoRender(HtmlTextWriter writer)
        {
            // The nested body of child tags, such as links or images, is run once per row inside
            // the cell.
            InvokeBody(writer);
        }
        #endregion

        #region IFloatHintControl 成员

        string IFloatHintControl.GetHintOwnerID()
        {
            // Builds the grid client id, "_row", the current row index, "_" and the visible column
            // index. For a grid whose client id is "g", row 2 and visible index 1, the result is
            // "g_row2_1".
            return gridView.ClientID + "_row" + gridView.CurRowIndex + "_" + this.VisibleIndex;
        }

        void IFloatHintControl.SetHintID(string value)
        {
            // The given id is not stored. The column's visible index is registered with the grid
            // instead, and the grid keeps each index only once.
            gridView.AddFloatHintColumn(this);
        }
        #endregion
    }

    /// <summary>
    /// 命令列
    /// </summary>
    [ChildType(TypeName = "ColumnControl")]
    public class CommandColumn : Column
    {
        #region 呈现
        /// <summary>
        /// 呈现，隐藏这个列
        /// </summary>
        protected override void DoRender(HtmlTextWriter writer)
        {
            writer.WriteBeginDiv();
            // CSS visibility:hidden keeps the command content's layout space while not showing it.
            writer.WriteStyleAttribute("visibility:hidden");
            base.DoRender(writer);
            writer.WriteEndTag(); // div
        }
        #endregion
    }

    /// <summary>
    /// 树列
    /// </summary>
    [ChildType(typeof(DetailGridView), typeof(DetailListView), ChildTypeName = "ColumnControl", TypeName = "ExpandableColumnControl")]
    public class ExpandableColumn : Column
    {
        #region 字段
        private bool hasChildren;
        private string childId;
        private CustomListView detailView;
        private ICollection detailDataSource;
        #endregion

        #region 类方法
        /// <summary>
        /// 呈现
        /// </summary>
        protected override void DoRender(HtmlTextWriter writer)
        {
            // DataField names the row field that holds the detail collection, so it is required.
            if (string.IsNullOrEmpty(DataField))
            {
                throw new MissingAttributeException("明细数据所在的 DataField");
            }

            // Registers this column with the grid, which calls RenderChild after each row's tr.
            // The grid keeps a single slot, so the column rendered last is the one used.
            gridView.ExpandableColumn = this;

            // The same instance renders every row, so the per-row state is cleared first.
            // Otherwise a row whose value is null would reuse the previous row's collection. Child
            // detail-view tags call SetDetailView, which sets detailView again.
            hasChildren = false;
            detailDataSource = null;
            detailView = null;
            object childData = this.GetRowDataValue();
            if (childData != null)
            {
                // A non-null value that is not an ICollection stops rendering with a
                // ScriptException.
                if (!(childData is ICollection))
                {
                    throw new ScriptException("明细数据表必须实现 ICollection");
                }
                detailDataSource = (ICollection)childData;
                hasChildren = true;
            }

            writer.WriteBeginDiv();

            CssStyleCollection style = new CssStyleCollection();
            // The left padding leaves room for the background icon.
            style["padding-left"] = "13px";
            if (hasChildren)
            {
                // Matches the id that RenderChild gives the detail tr, so the client _toggle call
                // finds it. For grid "g" at row 0 the id is "g_row0_child".
                childId = gridView.ClientID + "_row" + gridView.CurRowIndex + "_child";
                style.WidthWithUnit = "100%";
                writer.WriteAttribute("onclick", "_toggle(this, '" + childId + "');");
                style["cursor"] = "pointer";
                // The icon appears only for a non-empty collection. The image name depends on
                // Expanded: "collapse" when it is true, "expand" otherwise.
                if (detailDataSource.Count > 0)
                {
                    style.Background = string.Format("url({0}) no-repeat 2px 2px", context.PageInfo.GetGalbeniaWebResourceUrl("skins/content/" + (expanded ? "collapse" : "expand") + ".gif"));
                }
            }

            writer.WriteStyleAttribute(style.Value);

            // The base Column runs the nested body here, which is where child detail views
            // register themselves.
            base.DoRender(writer);
            writer.WriteEndTag(); // div
        }
        #endregion

        #region 属性
        /// <summary>
        /// 默认是否展开明细数据
        /// </summary>
        public bool Expanded
        {
            get
            {
                return expanded;
            }
            set
            {
                expanded = value;
            }
        }

        /// <summary>
        /// Detail rows start expanded unless Expanded is set to false.
        /// </summary>
        private bool expanded = true;

        /// <summary>
        /// 内部变量，子表格视图
        /// </summary>
        internal void SetDetailView(CustomListView value)
        {
            detailView = value;
        }

        /// <summary>
        /// The grid calls this after each row's tr. It writes nothing when the current row had no
        /// detail collection.
        /// </summary>
        internal void RenderChild(HtmlTextWriter writer, string cssClass, int visibleColumnCount)
        {
            if (!hasChildren)
            {
                return;
            }

            writer.WriteBeginTr();
            writer.WriteAttribute("_isRow", false);
            // The detail row is visible only when Expanded is true and the collection has items.
            // An empty collection still gets a row, but a hidden one.
            writer.WriteVisibleAttribute(expanded && (detailDataSource.Count > 0));
            writer.WriteIdAttribute(childId);
            writer.WriteBeginTd();
            // ExpandCssClass, when set, overrides the row's text class.
            writer.WriteClassAttribute(string.IsNullOrEmpty(expandCssClass) ? cssClass : expandCssClass);
            // The colspan equals the number of visible columns, so the detail cell spans the whole
            // row.
            writer.WriteAttribute("colspan", visibleColumnCount);
            if (detailView != null)
            {
                // The same detail view is reused for every row, with this row's collection
                // assigned just before it renders.
                detailView.DataSource = detailDataSource;
                detailView.RenderTag(writer);
            }
            else
            {
                // Without a declared detail view, the cell holds only a non-breaking space.
                writer.WriteText("&nbsp;");
            }
            writer.WriteEndTag(); // td
            writer.WriteEndTag(); // tr
        }

        /// <summary>
        /// 默认是否展开明细数据的 CssClass
        /// </summary>
        public string ExpandCssClass
        {
            get
            {
                return expandCssClass;
            }
            set
            {
                expandCssClass = value;
            }
        }
        private string expandCssClass;
        #endregion
    }

    /// <summary>
    /// 表格明细视图
    /// </summary>
    [ChildType(TypeName = "GridViewControl")]
    public class DetailGridView : GridView, ICustomViewBeforeUpdate
    {
        /// <summary>
        /// The row container that supplies the current row. It is found once and then reused.
        /// </summary>
        private IRowContainer rowContainer;
        /// <summary>
        /// Separates the container id from the row index in the generated ID. BeforeUpdate splits
        /// on it.
        /// </summary>
        private const string cViewPostfix = "_view_";

        /// <summary>
        /// 标签 Do 事件
        /// </summary>
        public override void DoTag(HtmlTextWriter writer)
        {
            // Inside an ExpandableColumn the view only registers itself. The column supplies the
            // data source and renders the view in RenderChild.
            if (Parent is ExpandableColumn)
            {
                ((ExpandableColumn)Parent).SetDetailView(this);
                return;
            }

            if (string.IsNullOrEmpty(DataField))
            {
                throw new MissingAttributeException("DataField");
            }

            if (rowContainer == null)
            {
                rowContainer = ContentTag.GetRowContainer(this);
            }

            // Each row gets its own ID, the container ID plus "_view_" plus the row index. For
            // container "list" at row 3 this gives "list_view_3".
            ID = ((UI.WebControl)rowContainer).ID + cViewPostfix + rowContainer.CurRowIndex;

            SetClientID(null);

            // The data comes from the DataField value of the container's current row.
            DataSource = ContentTag.GetRowDataValue(rowContainer.CurRowData, DataField);
            base.DoTag(writer);
        }

        /// <summary>
        /// Rebuilds DataSource outside a normal render. The row index is parsed from the text after
        /// the last underscore, the "_view_" postfix is stripped to get the container id, and the
        /// container's tag script is rerun to capture the container. The row is then read from its
        /// DataSource list. For "list_view_3", the index is 3, the postfix "_view_3" is removed and
        /// the container id is "list".
        /// </summary>
        void ICustomViewBeforeUpdate.BeforeUpdate()
        {
            string id = ClientID;
            int index = id.LastIndexOf('_');
            // With no underscore, or one only at the start, DataSource is left as it is.
            if (index <= 0)
            {
                return;
            }

            string postfix = id.Substring(index + 1);
            // int.Parse throws if the text after the last underscore is not an integer.
            int rowIndex = int.Parse(postfix);

            postfix = cViewPostfix + rowIndex;

            Internal.TagInfo tagInfo = ContentService.GetTagInfo(id.Substring(0, id.Length - postfix.Length));

            GetRowContainerInterceptor interceptor = new GetRowContainerInterceptor();
            // The script is rerun only so the interceptor sees the container tag.
            tagInfo.TagScript.Run(context, new HtmlTextWriter(null, false), interceptor);
            rowContainer = interceptor.RowContainer;

            // The row is picked from the container's list by the parsed index.
            object rowData = (rowContainer.DataSource as IList)[rowIndex];
            DataSource = ContentTag.GetRowDataValue(rowData, DataField);
        }

        #region 拦截器
        private class GetRowContainerInterceptor : Internal.IScriptInterceptor
        {
            private ITag tag;

            /// <summary>
            /// Each intercepted tag overwrites the previous one, so the last tag seen is kept.
            /// </summary>
            public void DoTag(HtmlTextWriter writer, ITag tag)
            {
                this.tag = tag;
            }

            internal IRowContainer RowContainer
            {
                get
                {
                    // Throws if the captured tag cannot act as a row container.
                    if (!(tag is IRowContainer))
                    {
                        throw new InvalidOperationException(tag.GetType().Name + " 没有实现 IRowContainer 接口");
                    }
                    return (IRowContainer)tag;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// 列表明细视图
    /// </summary>
    [ChildType(typeof(ListTemplate), TypeName = "ListViewControl")]
    public class DetailListView : ListView
    {
        /// <summary>
        /// 标签 Do 事件
        /// </summary>
        public override void DoTag(HtmlTextWriter writer)
        {
            // A DetailListView outside an ExpandableColumn throws. Inside one it only registers
            // itself, and the column renders it in RenderChild.
            if (Parent == null || !(Parent is ExpandableColumn))
            {
                throw new ScriptTagException("请把 <DetailListView> 标签放到 <ExpandableColumn> 标签内");
            }
            ((ExpandableColumn)Parent).SetDetailView(this);
        }
    }

    /// <summary>
    /// 行号列
    /// </summary>
    public class RowNoColumn : CustomColumn
    {
        /// <summary>
        /// 呈现
        /// </summary>
        protected override void DoRender(HtmlTextWriter writer)
        {
            // Row numbers are 1-based: CurRowIndex 0 writes "1" with the default format, and
            // "No.1" with TextFormat "No.{0}". TextFormat must be a valid composite format with
            // slot {0}.
            writer.WriteText(string.Format(textFormat, gridView.CurRowIndex + 1));
        }

        #region 属性
        /// <summary>
        /// 文本输出格式
        /// </summary>
        public string TextFormat
        {
            get
            {
                return textFormat;
            }
            set
            {
                textFormat = value;
            }
        }

        private string textFormat = "{0}";
        #endregion
    }

    /// <summary>
    /// 文本列
    /// </summary>
    public class TextColumn : CustomColumn
    {
        #region 事件
        /// <summary>
        /// 格式化文本
        /// </summary>
        /// <param name="e">格式化文本事件参数</param>
        private void OnFormatText(FormatTextEventArgs e)
        {
            // With no handler, e.Text keeps the value's default string.
            if (HasServerEvents())
            {
                FormatTextEventHandler handler = ServerEvents[EventFormatText] as FormatTextEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        /// <summary>
        /// Static key for format-text handlers in ServerEvents, shared by every instance.
        /// </summary>
        private static readonly object EventFormatText = new object();
        /// <summary>
        /// 格式化文本事件
        /// </summary>
        public event FormatTextEventHandler OnServerFormatText
        {
            add
            {
                ServerEvents.AddHandler(EventFormatText, value);
            }
            remove
            {
                ServerEvents.RemoveHandler(EventFormatText, value);
            }
        }
        #endregion

        #region 字段
        /// <summary>
        /// 是一个备注字段
        /// </summary>
        protected bool isMemo;
        #endregion

        #region 类方法
        /// <summary>
        /// 得到行数据中的文本
        /// </summary>
        protected override string GetRowDataText()
        {
            // Wraps the raw row value in event args whose text defaults to the value's ToString,
            // or empty for null, and lets handlers replace it. The result is the final text.
            FormatTextEventArgs e = new FormatTextEventArgs(GetRowDataValue());
            OnFormatText(e);
            return e.Text;
        }
        #endregion

        #region 呈现
        /// <summary>
        /// 呈现表格文本列
        /// </summary>
        protected override void DoRender(HtmlTextWriter writer)
        {
            string text = this.GetRowDataText();
            if (isMemo)
            {
                // Memo text is converted to HTML by HtmlUtils.TextToHtml before it is written.
                text = HtmlUtils.TextToHtml(text);
            }
            writer.WriteText(text);
        }
        #endregion
    }

    /// <summary>
    /// 备注
    /// </summary>
    public class MemoColumn : TextColumn
    {
        /// <summary>
        /// 备注
        /// </summary>
        public MemoColumn()
        {
            // Switches the inherited rendering into memo mode.
            isMemo = true;
        }
    }

    /// <summary>
    /// 日期列
    /// </summary>
    public class DateColumn : CustomColumn
    {
        #region 呈现
        /// <summary>
        /// 呈现表格日期列
        /// </summary>
        protected override void DoRender(HtmlTextWriter writer)
        {
            // Uses the same formatting as the DataDate tag: empty for null or DBNull, a date-only
            // form for DateTime values.
            writer.WriteText(DataDate.GetText(GetRowDataValue()));
        }
        #endregion
    }

    /// <summary>
    /// 可链接列
    /// </summary>
    public class LinkColumn : CustomColumn
    {
        #region 字段
        private string dataUrlField;
        private string dataHintField;
        /// <summary>
        /// Links open in a new window ("_blank") unless Target is set.
        /// </summary>
        private string target = "_blank";
        private string linkCssClass;
        #endregion

        #region 呈现
        /// <summary>
        /// 呈现表格可链接属性
        /// </summary>
        protected override void DoRender(HtmlTextWriter writer)
        {
            // The URL field is required. Without it no link is rendered and a
            // MissingAttributeException is thrown.
            if (string.IsNullOrEmpty(dataUrlField))
            {
                throw new MissingAttributeException("DataLinkField");
            }

            // The URL is read from DataUrlField and passed through context.ConvertUrl. The link
            // text comes from DataTextField and the hint from DataHintField, and Target and
            // LinkCssClass are applied.
            new A(context.ConvertUrl(this.GetRowDataText(this.DataUrlField)), this.GetRowDataText(this.DataTextField), this.Target, this.GetRowDataText(this.DataHintField), linkCssClass).Render(writer);
        }
        #endregion

        #region 属性
        /// <summary>
        /// 链接文本所在数据表字段
        /// </summary>
        public string DataTextField
        {
            get
            {
                // DataTextField is another name for DataField.
                return DataField;
            }
            set
            {
                DataField = value;
            }
        }

        /// <summary>
        /// 链接 URL 所在数据表字段
        /// </summary>
        public string DataUrlField
        {
            get
            {
                return dataUrlField;
            }
            set
            {
                dataUrlField = value;
            }
        }

        /// <summary>
        /// 链接提示所在数据表字段
        /// </summary>
        public string DataHintField
        {
            get
            {
                return dataHintField;
            }
            set
            {
                dataHintField = value;
            }
        }

        /// <summary>
        /// 链接目标框架
        /// </summary>
        public string Target
        {
            get
            {
                return target;
            }
            set
            {
                target = value;
            }
        }

        /// <summary>
        /// 是一个可链接列，链接的 CSS class
        /// </summary>
        public string LinkCssClass
        {
            get
            {
                return linkCssClass;
            }
            set
            {
                linkCssClass = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// 隐藏列
    /// </summary>
    public class HiddenColumn : CustomColumn
    {
        /// <summary>
        /// 隐藏列
        /// </summary>
        public HiddenColumn()
        {
            // Being invisible keeps the column out of header and body cells. GridView instead
            // writes its value as an "_"+Name attribute on each row's tr.
            Visible = false;
        }

        /// <summary>
        /// 呈现表格隐藏内容
        /// </summary>
        protected override void DoRender(HtmlTextWriter writer)
        {
        }
    }

    /// <summary>
    /// 选择框列, 只用于 GridView, 一般只用在第一列
    /// </summary>
    public class CheckBoxColumn : CustomColumn
    {
        /// <summary>
        /// 只读属性
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return readOnly;
            }
            set
            {
                readOnly = value;
            }
        }

        /// <summary>
        /// 只读属性所在的数据库字段
        /// </summary>
        public string ReadOnlyField
        {
            get
            {
                return readOnlyField;
            }
            set
            {
                readOnlyField = value;
            }
        }

        /// <summary>
        /// 呈现表格当前值
        /// </summary>
        protected override void DoRender(HtmlTextWriter writer)
        {
            writer.WriteBeginInput();
            writer.WriteTypeAttribute("checkbox");
            writer.WriteClassAttribute("CheckBox");
            // When ReadOnlyField is set, each row's value replaces readOnly and overwrites any
            // ReadOnly setting. The cast requires that value to be a boxed bool.
            if (!string.IsNullOrEmpty(readOnlyField))
            {
                readOnly = (bool)GetRowDataValue(readOnlyField);
            }
            if (readOnly)
            {
                writer.WriteEnabledAttribute(false);
            }

            object value = this.GetRowDataValue();
            // A null value leaves out the checked attribute. Any other value goes through
            // Convert.ToBoolean.
            if (value != null)
            {
                writer.WriteCheckedAttribute(Convert.ToBoolean(value));
            }
            writer.WriteEndTag(); // input
        }

        /// <summary>
        /// 默认是居中对齐
        /// </summary>
        protected override string GetDefaultTextAlign()
        {
            // Checkbox cells are centered unless TextAlign is set explicitly.
            return "center";
        }

        private bool readOnly;
        private string readOnlyField;
    }

    /// <summary>
    /// 单选按钮列, 只用于 GridView, 一般只用在第一列
    /// </summary>
    public class RadioButtonColumn : CustomColumn
    {
        /// <summary>
        /// 呈现表格当前值
        /// </summary>
        protected override void DoRender(HtmlTextWriter writer)
        {
            writer.WriteBeginInput();
            writer.WriteTypeAttribute("radio");
            writer.WriteClassAttribute("RadioButton");
            // Every row's radio gets the grid ID as its name, so all rows form one group with a
            // single selection.
            writer.WriteNameAttribute(gridView.ID);

            object value = GetRowDataValue();
            if (value != null)
            {
                writer.WriteCheckedAttribute(Convert.ToBoolean(value));
            }
            writer.WriteEndTag(); // input
        }
    }
}
