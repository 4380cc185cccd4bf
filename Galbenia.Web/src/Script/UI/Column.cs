/*
 * Defines the server-side grid column control. A column tag placed inside a Grid or another Column
 * registers itself with the grid and records its nesting level. It then acts either as a leaf
 * column or as a band header that groups child columns. When rendered, each column writes one
 * header cell whose row and column spans come from the grid's maximum level and the number of
 * visible leaf descendants. InitScript turns the column's settings and handler names into script
 * properties and events, and subclasses extend this through GetScriptTypeName, InitScript and the
 * alignment hooks. Visibility, caption, alignment, format and width are resolved through the grid
 * by the column's Name, so Name must be resolvable before rendering.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Galbenia.Common;
using Galbenia.Web.Html;
using Galbenia.Web.Html.Extensions;
using Galbenia.Web.Serialization;
using Newtonsoft.Json.Linq;
using StringBuilder = System.Text.StringBuilder;
using WebResourceAttribute = System.Web.UI.WebResourceAttribute;
using StringUtils = Galbenia.Common.StringUtils;
using Galbenia.Web.Validation.Validators;
using Galbenia.Web.Validation;

namespace Galbenia.Web.Script.UI
{
    /// <summary>
    /// Base column tag. A column with child columns acts as a band header spanning them; one
    /// without children is a leaf.
    /// </summary>
    [ChildType( TypeName = "Column" )]
    public class Column : ScriptControl
    {
        /// <summary>
        /// The owning grid, set by DoTag, SetGrid or the internal constructor. Render, DesignWidth
        /// and the Real* properties read through it, so it must be set before they run.
        /// </summary>
        private Grid grid;
        private object tag;
        private ColumnCollection children;
        private Column _parentColumn;
        /// <summary>
        /// Stays -1 until assigned from outside this class. Render builds the id of band cells, and
        /// of leaves whose Name is whitespace, from it.
        /// </summary>
        private int index = -1;
        private int width;
        private int dataSize;
        private bool canExpand;
        private string uiTag;
        /// <summary>
        /// Level is 1 for a column directly under the grid and parent level + 1 for a nested one.
        /// Render compares it with grid.MaxLevel to compute rowspan.
        /// </summary>
        private int level;
        private int marginTop;
        /// <summary>
        /// Both band indexes stay -1 until assigned, and they are sent to script with -1 as the
        /// default.
        /// </summary>
        private int bandIndex = -1;
        private int rootBandIndex = -1;
        /// <summary>
        /// Null means not set. ReportVisible reads null as true, while InitScript sends the raw
        /// nullable value.
        /// </summary>
        private bool? reportVisible;
        private bool reportShowFooter = true;
        private bool enabled = true;
        private bool allowConfig = true;    //配置界面是否允许更改
        private bool allowConfigCaption = true;    //格子表头内容不可以配置
        private bool configVisible = true;  //在配置界面是否显示
        private bool allowResize = true;
        private bool allowFilter = true;
        private bool readOnly = false;
        private bool tabStop = true;
        private bool mergeSameRow = false;
        private bool allowFrozen = true;
        private bool allowSort = true;
        private bool allowHTML = false;
        private bool required = false;
        private bool allowStretch = false;
        private bool isReportFooterField = false;
        private bool showImage = false;
        /// <summary>
        /// SetGrid and SetLevel let other code in the assembly assign the grid and level outside
        /// DoTag.
        /// </summary>
        internal void SetGrid(Grid grid) {
            this.grid = grid;
        }
        internal void SetLevel(int level) {
            this.level = level;
        }
        private bool headerAlignSetted = false; // 只要设置了就不走传统的居中方式。
        private bool textAlignSetted = false; // 只要设置了就不走传统的靠右 方式。
        private bool baseinfoExpand = false;//自动伸展   Galbenia.Web.Script.UI.BaseInfo
        /// <summary>
        /// Stores the flag and, when a grid is already attached, turns on the grid's
        /// PagerShowBaseInfoExpand whatever value is passed. With no grid yet, only the field
        /// changes.
        /// </summary>
        public void SetBaseInfoExpand(bool value)
        {
            baseinfoExpand = value;
            if (this.Grid == null)
                return;
            this.Grid.PagerShowBaseInfoExpand = true;
        }
        private string dataType = null;//"datetime"
        private string baseInfoId = "";
        private bool canSetUDFormula = false;
        private bool isReportFormula = false;//是否标记为公式
        private bool udColumn = false;
        private bool? formulaContentSource = null;
        private string format = "";
        private bool trigerForumlaCalc = false;
        private HAlign headerAlign;
        private HAlign textAlign;
        private DataFilterType filterType = DataFilterType.Like;
        private ColumnSortOrder sortOrder = ColumnSortOrder.None;
        private ColumnSummaryKind summaryKind = ColumnSummaryKind.None;
        private string name;
        private string caption;
        private string icon;
        private string iconHint;
        private string reportField;
        private string reportCaption;
        private string summaryText;
        private string replaceText;
        private string replaceLimitFiled;
        private string headerHint;
        public Column() : base() { }
        internal Column(Grid grid)
        {
            this.grid = grid;
        }
        /// <summary>
        /// Requires a Grid or Column parent and otherwise throws ScriptTagException. A nested
        /// column joins its parent's Children, takes the parent's grid and sits one level deeper,
        /// raising the grid's maximum level through SetMaxLevel. A top-level column takes the grid
        /// directly at level 1. Every column, nested or not, is added to the grid through
        /// AddColumn.
        /// </summary>
        public override void DoTag(HtmlTextWriter writer)
        {
            if (parent == null || (!(parent is Grid) && !(parent is Column)))
                throw new ScriptTagException("请把 <Column> 标签放到 <Grid> 标签内");

            if (parent is Column)
            {
                Column column = (Column)parent;
                column.AddChild(this);

                grid = column.Grid;
                level = column.Level + 1;
                grid.SetMaxLevel(level);
            }
            else
            {
                grid = (Grid)parent;
                level = 1;
            }
            // The grid and level are set before InvokeBody, so nested column tags handled in the
            // body can read this column's Grid and Level.
            grid.AddColumn(this);
            InvokeBody(writer);
        }
        public int Level { get { return level; } }
        public bool BaseInfoExpand {
            get { return baseinfoExpand; }
            set { SetBaseInfoExpand(value); }
        }
        public string BaseInfoId
        {
            get { return baseInfoId; }
            set { baseInfoId = value; }
        }
        public bool TrigerForumlaCalc
        {
            get { return trigerForumlaCalc; }
            set { trigerForumlaCalc = value; }
        }
        public bool AllowConfigCaption
        {
            get { return allowConfigCaption; }
            set { allowConfigCaption = value; }
        }
        public string DataType { 
            get { return dataType; }
            set { dataType = value; }
        }
        public bool CanSetUDFormula
        {
            get { return canSetUDFormula; }
            set { canSetUDFormula = value; }
        }
        public bool IsReportFormula
        {
            get { return isReportFormula; }
            set { isReportFormula = value; }
        }
        public bool UdColumn
        {
            get { return udColumn; }
            set { udColumn = value; }
        }
        public bool? FormulaContentSource
        {
            get { return formulaContentSource; }
            set { formulaContentSource = value; }
        }
        internal Grid Grid { get { return grid; } }
        /// <summary>
        /// True only once at least one child has been added. This decides leaf versus band for
        /// rendering, width and alignment.
        /// </summary>
        internal bool HasChildren
        {
            get { return children != null && children.Count > 0; }
        }
        internal bool HasName
        {
            get { return !string.IsNullOrEmpty(name); }
        }
        internal ColumnCollection Children { get { return children; } }
        public string UITag
        {
            get { return uiTag; }
            set { uiTag = value; }
        }
        public string OnClick { get; set; }
        /// <summary>
        /// Counts visible leaf descendants. A visible leaf adds 1, a visible band adds its own
        /// recursive count, and a hidden band drops its whole subtree. Example: children A (visible
        /// leaf), B (visible band with two visible leaves) and C (hidden leaf) give 1 + 2 = 3,
        /// which Render uses as colspan.
        /// </summary>
        internal int RealVisibleChildCount
        {
            get
            {
                int count = 0;
                if (children != null)
                {
                    foreach (Column c in children)
                    {
                        if (c.RealVisible)
                        {
                            if (!c.HasChildren)
                                count++;
                            else
                                count += c.RealVisibleChildCount;
                        }
                    }
                }
                return count;
            }
        }
        public string HeaderCssClass { get; set; }
        public string Hint { get { return hint; } set { hint = value; } }
        internal int BandIndex { get { return bandIndex; } set { bandIndex = value; } }
        internal int RootBandIndex { get { return rootBandIndex; } set { rootBandIndex = value; } }
        /// <summary>
        /// Creates the child collection on first use and sets the child's back-link to this column
        /// before adding it.
        /// </summary>
        internal void AddChild(Column column)
        {
            if (children == null)
                children = new ColumnCollection();

            column.ParentColumn = this;
            children.Add(column);
        }
        internal Column ParentColumn
        {
            get { return _parentColumn; }
            set { _parentColumn = value; }
        }
        internal int Index
        {
            get { return index; }
            set { index = value; }
        }
        /// <summary>
        /// Opens the header td and writes its attributes; callers follow it with header content and
        /// then DoEndRenderHeader. Width is written only when the cell spans at most one row and
        /// one column and width is above -1, so a leaf with rowspan above 1 gets no width
        /// attribute. A whitespace or empty name or data field leaves that attribute out. A hidden
        /// column is still written, with display:none.
        /// </summary>
        private static void DoBeginRenderHeader(
            HtmlTextWriter writer,
            string id,
            bool visible,
            int width,
            string align,
            int rowSpan,
            int colSpan,
            string headerCssClass = "",
            string cName = "",
            string cDataField = ""
        )
        {
            writer.WriteBeginTd();
            writer.WriteIdAttribute(id);
            if (!string.IsNullOrWhiteSpace(cName))
            {
                writer.WriteColumnNameAttribute(cName);
            }
            if (!string.IsNullOrWhiteSpace(cDataField))
            {
                writer.WriteColumnDataFieldAttribute(cDataField);
            }
            writer.WriteClassAttribute(HtmlUtils.JoinCssClass("GridHeaderCaption", headerCssClass));
            if (!visible)
                writer.WriteStyleAttribute("display:none;");
            if (rowSpan <= 1 && colSpan <= 1 && width > -1)
                writer.WriteWidthAttribute(width);
            writer.WriteAlignAttribute(align);
            if (rowSpan > 1)
                writer.WriteAttribute("rowspan", rowSpan);
            if (colSpan > 1)
                writer.WriteAttribute("colspan", colSpan);
        }
        private static void DoEndRenderHeader(HtmlTextWriter writer)
        {
            writer.WriteEndInlineTag();
        }
        /// <summary>
        /// Writes the caption div. A null or empty caption writes &amp;nbsp; instead, and when
        /// iconSrc is given an image with iconHint as its title follows the text.
        /// </summary>
        private static void DoRenderHeaderContent(HtmlTextWriter writer, string caption, string iconSrc, string iconHint)
        {
            writer.WriteBeginInlineTag("div");
            writer.WriteClassAttribute("GridHeaderCaptionText");
            writer.WriteText(string.IsNullOrEmpty(caption) ? "&nbsp;" : caption);
            if (!string.IsNullOrEmpty(iconSrc))
            {
                writer.WriteBeginInlineTag("img");
                writer.WriteSrcAttribute(iconSrc);
                writer.WriteTitleAttribute(iconHint);
                writer.WriteEndInlineTag(false);
            }
            writer.WriteEndInlineTag(false);
        }
        /// <summary>
        /// Writes a complete header cell from the given values only, leaving out the CSS class, the
        /// name and data field attributes, and any icon.
        /// </summary>
        internal static void DoRenderHeader(
            HtmlTextWriter writer,
            string id,
            bool visible,
            int width,
            string align,
            string caption,
            int rowSpan,
            int colSpan
        )
        {
            DoBeginRenderHeader(
                  writer,
                  id,
                  visible,
                  width,
                  align,
                  rowSpan,
                  colSpan
                  );
            DoRenderHeaderContent(writer, caption, null, null);
            DoEndRenderHeader(writer);
        }
        /// <summary>
        /// Writes this column's header cell. A leaf gets the id grid.ClientID + _column + Name, and
        /// a band gets _band + Index. A leaf reaches down to the last header row: with
        /// grid.MaxLevel 3, a level-1 leaf gets rowspan 3 - 1 + 1 = 3 and a level-3 leaf gets 1. A
        /// band spans one row and as many columns as its visible leaf descendants, and it is hidden
        /// when that count is 0.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            bool isOuter = !HasChildren;

            string _cid = grid.ClientID + (isOuter ? "_column" : "_band");
            string _id = (isOuter && !string.IsNullOrWhiteSpace(Name)) ? _cid + Name : _cid + Index;

            bool visible = RealVisible;
            //若是子列外层span为1
            int rowSpan = isOuter ? grid.MaxLevel - this.level + 1 : 1;
            int colSpan;
            if (isOuter)
            {
                colSpan = 1;
            }
            else
            {
                colSpan = RealVisibleChildCount;
                if (colSpan == 0)
                    visible = false;
            }

            DoBeginRenderHeader(writer,
                _id,
                visible,
                this.RealWidth,
                InternalGetHeaderAlign(),
                rowSpan,
                colSpan, this.HeaderCssClass,
                this.Name,
                this.DataField
                );
            this.RenderHeaderContent(writer, this.RealCaption);
            DoEndRenderHeader(writer);
        }
        /// <summary>
        /// Resolves the icon to a web resource URL through the Page, then writes the header
        /// content. Subclasses override this to change what goes inside the header cell.
        /// </summary>
        protected virtual void RenderHeaderContent(HtmlTextWriter writer, string caption)
        {
            string iconSrc = !string.IsNullOrEmpty(icon) ? Page.GetWebResourceUrl(icon) : null;
            DoRenderHeaderContent(writer, caption, iconSrc, iconHint);
        }
        /// <summary>
        /// Gives code elsewhere in the assembly access to the overridable, protected
        /// RenderFooterContent.
        /// </summary>
        internal void InternalRenderFooterContent(HtmlTextWriter writer, string text)
        {
            RenderFooterContent(writer, text);
        }
        protected virtual void RenderFooterContent(HtmlTextWriter writer, string text)
        {
            DoRenderFooterContent(writer, text);
        }

        /// <summary>
        /// The align attribute is written before the div is opened, so it goes to the element the
        /// caller has begun and not to the div. Empty text leaves the div empty.
        /// </summary>
        internal static void DoRenderFooterContent(HtmlTextWriter writer, string text)
        {
            writer.WriteAlignAttribute("right");
            writer.WriteBeginInlineTag("div");
            writer.WriteClassAttribute("GridFooterCellText");
            if (!string.IsNullOrEmpty(text))
                writer.WriteText(text);
            writer.WriteEndInlineTag(false);
        }

        /// <summary>
        /// An assigned HeaderAlign always wins; otherwise the overridable GetHeaderAlign supplies
        /// the value. InternalGetTextAlign follows the same rule with TextAlign and GetTextAlign.
        /// </summary>
        private string InternalGetHeaderAlign()
        {
            if (!headerAlignSetted)
                return GetHeaderAlign();
            return HtmlTextWriter.HAlignToString(headerAlign);
        }

        private string InternalGetTextAlign()
        {
            if (!textAlignSetted)
                return GetTextAlign();
            return HtmlTextWriter.HAlignToString(textAlign);
        }
        /// <summary>
        /// By default a leaf uses Settings.GridColumnDefaultHeaderAlignCache and a band is centred.
        /// </summary>
        protected virtual string GetHeaderAlign()
        {
            if (!HasChildren)
                return Settings.GridColumnDefaultHeaderAlignCache;
            else
                return "center";
        }
        /// <summary>
        /// Null means no default text alignment. NumberColumn overrides this to return right.
        /// </summary>
        protected virtual string GetTextAlign()
        {
            return null;
        }
        private string _cssClass = null;
        public string CssClass
        {
            get { return _cssClass; }
            set { _cssClass = value; }
        }
        /// <summary>
        /// Collects the column's settings as script properties and its handler names as script
        /// events. When LangID is set, the caption field is overwritten with the translated text
        /// before use, and designCaption falls back to DataField when the caption is empty. Name,
        /// DesignWidth, RealAlign and RealFormat are read here, so the grid and a resolvable Name
        /// must already be in place.
        /// </summary>
        protected override void InitScript()
        {
            if (!string.IsNullOrEmpty(LangID))
            {
                caption = Galbenia.Language.AppLanguage.GetText(LangID, caption);
            }

            AddScriptProperty("tag", tag);
            AddScriptProperty("name", Name);
            AddScriptProperty("designCaption", !string.IsNullOrEmpty(caption) ? caption : DataField);
            AddScriptProperty("reportField", reportField);
            AddScriptProperty("designReportCaption", reportCaption);
            AddScriptProperty("reportVisible", reportVisible);
            AddScriptProperty("reportShowFooter", reportShowFooter, true);
            AddScriptProperty("dataField", DataField);
            AddScriptProperty("langId", LangID);
            AddScriptProperty("designWidth", DesignWidth, 0);
            AddScriptProperty("designVisible", Visible, true);
            AddScriptProperty("readOnly", readOnly, false);
            AddScriptProperty("enabled", enabled, true);
            // headerAlign sends the resolved alignment. designTextAlign sends only GetTextAlign,
            // ignoring an assigned TextAlign, while textAlign sends the grid-resolved value.
            AddScriptProperty("headerAlign", InternalGetHeaderAlign());
            AddScriptProperty("designTextAlign", GetTextAlign());
            AddScriptProperty("textAlign", RealAlign);
            AddScriptProperty("format", RealFormat);
            AddScriptProperty("cssClass", _cssClass);
            AddScriptProperty("dataSize", dataSize, 0);
            AddScriptProperty("allowSort", allowSort, true);
            AddScriptProperty("allowStretch", allowStretch, false);
            AddScriptProperty("allowFrozen", allowFrozen, true);
            AddScriptProperty("sortOrder", sortOrder, ColumnSortOrder.None);
            AddScriptProperty("summaryKind", summaryKind, ColumnSummaryKind.None);
            AddScriptProperty("summaryText", summaryText);
            AddScriptProperty("replaceText", replaceText);
            AddScriptProperty("replaceLimitFiled", replaceLimitFiled);
            AddScriptProperty("allowConfig", allowConfig, true);
            AddScriptProperty("allowConfigCaption", allowConfigCaption, true);
            AddScriptProperty("configVisible", configVisible, true);
            AddScriptProperty("allowResize", allowResize, true);
            AddScriptProperty("showImage", showImage, false);
            AddScriptProperty("allowFilter", allowFilter, true);
            AddScriptProperty("filterType", filterType, DataFilterType.Like);
            AddScriptProperty("tabStop", tabStop, true);
            AddScriptProperty("headerHint", headerHint);
            AddScriptProperty("isReportFooterField", isReportFooterField);
            AddScriptProperty("baseinfoexpand", BaseInfoExpand, false);
            AddScriptProperty("datatype", this.DataType, "");
            AddScriptProperty("canSetUDFormula", CanSetUDFormula, false);
            AddScriptProperty("isReportFormula", IsReportFormula, false);
            AddScriptProperty("udColumn", UdColumn, false);
            AddScriptProperty("formulaContentSource", FormulaContentSource);
            AddScriptProperty("baseInfoId", BaseInfoId, "");
            AddScriptProperty("trigerForumlaCalc", TrigerForumlaCalc, "");
            AddScriptProperty("level", Level, "");

            // Help info is looked up by the control's GUID only when a help manager is configured,
            // and it is sent only when one is found.
            if (Settings.HelpManager != null)
            {
                HelpInfo info = Settings.HelpManager.GetHelpInfo(GUID);
                if (info != null)
                {
                    AddScriptProperty("helpInfo", info.ToObject());
                }
            }


            AddScriptEvent("change", onChange);
            AddScriptEvent("blur", onBlur);
            AddScriptEvent("click", OnClick);
            AddScriptEvent("dblClick", onDblClick);
            AddScriptEvent("redefineColumnHeader", onRedefineColumnHeader);
            AddScriptEvent("editorShow", onEditorShow);
            AddScriptEvent("editorHide", onEditorHide);
            AddScriptEvent("filterRendering", onFilterRendering);
            AddScriptEvent("getDisplayText", onGetDisplayText);
            AddScriptProperty("bandIndex", bandIndex, -1);
            AddScriptProperty("rootBandIndex", rootBandIndex, -1);
            AddScriptProperty("allowHTML", AllowHTML, false);
            AddScriptProperty("uiTag", uiTag);
            AddScriptProperty("mergeSameRow", mergeSameRow, false);
        }
        private string onRedefineColumnHeader;
        public string OnRedefineColumnHeader { get { return onRedefineColumnHeader; } set { onRedefineColumnHeader = value; } }
        private string onFilterRendering;
        public string OnFilterRendering { get { return onFilterRendering; } set { onFilterRendering = value; } }
        private string onEditorShow;
        public string OnEditorShow { get { return onEditorShow; } set { onEditorShow = value; } }
        private string onEditorHide;
        public string OnEditorHide { get { return onEditorHide; } set { onEditorHide = value; } }
        public bool IsReportFooterField { get { return isReportFooterField; } set { isReportFooterField = value; } }
        public bool AllowHTML { get { return allowHTML; } set { allowHTML = value; } }
        /// <summary>
        /// 主要在报表标记时使用,标记为可以合并单元格
        /// </summary>
        public bool MergeSameRow { get { return mergeSameRow; } set { mergeSameRow = value; } }
        /// <summary>
        /// A no-op override, so a column writes no init script of its own through this call.
        /// </summary>
        public override void RegisterInitScript(HtmlTextWriter writer)
        {
        }
        /// <summary>
        /// Design width of a leaf: a Width of 0 or less falls back to grid.DefaultColumnWidth. A
        /// column with children has no design width and throws InvalidOperationException.
        /// </summary>
        internal int DesignWidth
        {
            get
            {
                if (!this.HasChildren)
                {
                    if (width <= 0)
                        return grid.DefaultColumnWidth;
                    else
                        return width;
                }
                else
                    throw new InvalidOperationException("父列不支持取 DesignWidth");
            }
        }
        /// <summary>
        /// Resolves the column's key in order: explicit Name, then GetDefaultName (DataField unless
        /// overridden), then column_ plus a hash of the caption. If none of these exists it throws
        /// MissingAttributeException, so every column needs a Name, DataField or Caption before
        /// anything reads Name.
        /// </summary>
        public string Name
        {
            get
            {
                string result = name;
                if (string.IsNullOrEmpty(result))
                    result = GetDefaultName();
                if (string.IsNullOrEmpty(result))
                {
                    if (!string.IsNullOrEmpty(caption))
                        result = "column_" + StringUtils.GetHashCode(caption);
                    else
                        throw new MissingAttributeException("DataField 或 Caption 或 Name");
                }
                return result;
            }
            set { name = value; }
        }

        /// <summary>
        /// Subclasses can override this to supply a different fallback name.
        /// </summary>
        protected internal virtual string GetDefaultName()
        {
            return DataField;
        }

        public object Tag { get { return tag; } set { tag = value; } }
        public string Caption { get { return caption; } set { caption = value; } }
        public string Icon { get { return icon; } set { icon = value; } }
        public string IconHint { get { return iconHint; } set { iconHint = value; } }
        public string ReportField { get { return reportField; } set { reportField = value; } }
        public string ReportCaption { get { return reportCaption; } set { reportCaption = value; } }
        public bool ReportVisible { get { return reportVisible != null ? reportVisible.Value : true; } set { reportVisible = value; } }
        public bool ReportShowFooter { get { return reportShowFooter; } set { reportShowFooter = value; } }
        /// <summary>
        /// The Real* properties ask the grid, keyed by Name, for the effective value. They pass the
        /// design value, plus AllowConfig for visibility, alignment and format, or LangID for the
        /// caption.
        /// </summary>
        internal bool RealVisible { get { return grid.GetColumnVisible(Name, Visible, AllowConfig); } }
        internal string RealCaption { get { return grid.GetColumnCaption(Name, caption, LangID); } }
        internal string RealAlign { get { return grid.GetColumnAlgin(Name, InternalGetTextAlign(), AllowConfig); } }
        internal string RealFormat { get { return grid.GetColumnFormat(Name, AllowConfig); } }
        /// <summary>
        /// A leaf that does not allow resizing keeps its DesignWidth, and a resizable leaf asks
        /// grid.GetColumnWidth with Name and DesignWidth. A band sums its visible children's
        /// RealWidth recursively: visible leaves of 80 and 120 plus a hidden one give 200.
        /// </summary>
        internal int RealWidth
        {
            get
            {
                if (!HasChildren)
                {
                    if (!this.AllowResize)
                        return DesignWidth;
                    else
                        return grid.GetColumnWidth(Name, DesignWidth);
                }
                else
                {
                    int result = 0;
                    foreach (Column column in children)
                        if (column.RealVisible)
                            result += column.RealWidth;
                    return result;
                }
            }
        }
        public int Width { get { return width; } set { width = value; } }
        public bool Enabled { get { return enabled; } set { enabled = value; } }
        public bool ReadOnly { get { return readOnly; } set { readOnly = value; } }
        /// <summary>
        /// Assigning HeaderAlign or TextAlign sets a flag that is never cleared, so any assigned
        /// value overrides GetHeaderAlign or GetTextAlign from then on.
        /// </summary>
        public HAlign HeaderAlign { get { return headerAlign; } set { headerAlign = value; headerAlignSetted = true; } }
        public string HeaderHint { get { return headerHint; } set { headerHint = value; } }
        public HAlign TextAlign { get { return textAlign; } set { textAlign = value; textAlignSetted = true; } }
        public string Format { get { return format; } set { format = value; } }
        public int DataSize { get { return dataSize; } set { dataSize = value; } }
        public bool AllowSort { get { return allowSort; } set { allowSort = value; } }
        public ColumnSortOrder SortOrder
        {
            get { return sortOrder; }
            set { sortOrder = value; }
        }
        public ColumnSummaryKind SummaryKind { get { return summaryKind; } set { summaryKind = value; } }
        public string SummaryText { get { return this.summaryText; } set { this.summaryText = value; } }
        public string ReplaceText { get { return replaceText; } set { replaceText = value; } }
        public string ReplaceLimitFiled { get { return replaceLimitFiled; } set { replaceLimitFiled = value; } }
        public bool AllowConfig { get { return allowConfig; } set { allowConfig = value; } }
        public bool ConfigVisible { get { return configVisible; } set { configVisible = value; } }
        public bool AllowResize { get { return allowResize; } set { allowResize = value; } }
        public bool AllowFilter { get { return allowFilter; } set { allowFilter = value; } }
        public bool ShowImage { get { return showImage; } set { showImage = value; } }
        public DataFilterType FilterType { get { return filterType; } set { filterType = value; } }
        public bool TabStop { get { return tabStop; } set { tabStop = value; } }
        public bool Required { get { return required; } set { required = value; } }
        public bool AllowStretch { get { return allowStretch; } set { allowStretch = value; } }
        public bool AllowFrozen { get { return allowFrozen; } set { allowFrozen = value; } }
        private string onChange;
        public string OnChange { get { return onChange; } set { onChange = value; } }
        private string onBlur;
        public string OnBlur { get { return onBlur; } set { onBlur = value; } }
        private string onDblClick;
        public string OnDblClick { get { return onDblClick; } set { onDblClick = value; } }
        private string onGetDisplayText;
        public string OnGetDisplayText { get { return onGetDisplayText; } set { onGetDisplayText = value; } }
        /// <summary>
        /// Backing field of Hint. Column's own InitScript does not send it; TextColumn does.
        /// </summary>
        protected string hint;
        /// <summary>
        /// Adds a not-empty rule under DataField to the grid's validation rule, but only when
        /// Required is set and DataField is non-empty; otherwise it does nothing.
        /// </summary>
        internal void CheckAddValidation(ValidationRule gridValidationRule)
        {
            if (required)
            {
                if (!string.IsNullOrEmpty(DataField))
                {
                    gridValidationRule.AddChild(DataField, new NotEmptyAttribute());
                }
            }
        }
    }
}
