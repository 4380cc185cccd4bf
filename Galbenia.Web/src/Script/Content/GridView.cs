/*
 * Renders a table of rows from its data source using the columns that child column tags register,
 * and configures a client-side "GridView" script. InitScript walks the visible columns in order,
 * collecting names, hint menus and the positions of checkbox, radio, command and row-number
 * columns, and allows at most one radio, one command and one row-number column. EndRender runs the
 * tag body, which registers the columns, then writes the table: an optional header row, then for
 * each data row a tr carrying hidden-column attributes and one cell per visible column. If an
 * expandable column registered itself, its detail row follows. The page size is not calculated.
 */
using System.AttributeModel;
using Galbenia.Web.Html;
using System.Collections;
using System.Collections.Generic;
using Galbenia.Web.Script.UI;

namespace Galbenia.Web.Script.Content
{
    /// <summary>
    /// 表格视图控件
    /// </summary>
    [ChildType(typeof(CustomColumn), TypeName = "GridViewControl")]
    public class GridView : CustomListView
    {
        #region 常量
        /// <summary>
        /// 修改命令
        /// </summary>
        public const string ModifyCommand = "Modify";
        /// <summary>
        /// 删除命令
        /// </summary>
        public const string DeleteCommand = "Delete";
        /// <summary>
        /// Serves both as the client script type name and as the default table class.
        /// </summary>
        private const string cGridView = "GridView";
        #endregion

        #region 字段
        private ColumnCollection columns = new ColumnCollection();
        /// <summary>
        /// Filled during rendering by columns whose float hints register them, each visible index
        /// once.
        /// </summary>
        private IList<int> floatHintColumnIndices;

        /// <summary>
        /// -1 means the grid has no radio button column. The command column index uses the same
        /// rule, and a null row-number format means the grid has no row-number column.
        /// </summary>
        private int radioButtonColumnIndex = -1;
        private IList<int> checkBoxColumnIndices;
        private int commandColumnIndex = -1;
        private string rowNoColumnTextFormat;
        private ExpandableColumn expandableColumn;
        #endregion

        #region 类方法
        /// <summary>
        /// 得到脚本类型名
        /// </summary>
        protected override string GetScriptTypeName()
        {
            // No script type is returned when the grid needs no client script.
            if (!NeedClientScript)
            {
                return null;
            }
            return cGridView;
        }

        /// <summary>
        /// 初始化脚本
        /// </summary>
        protected override void InitScript()
        {
            base.InitScript();

            AddScriptProperty("showHeader", showHeader, false);
            AddScriptProperty("floatHintColumnIndices", floatHintColumnIndices);

            IList<string> columnNames = new List<string>();
            // index counts only visible columns, so every index sent to the client matches a
            // rendered cell. With columns Hidden, CheckBox and Text, the checkbox gets index 0.
            int index = 0;
            IDictionary<string, string> hintMenus = null;
            foreach (CustomColumn column in columns)
            {
                if (column.Visible)
                {
                    columnNames.Add(column.Name);

                    if (!string.IsNullOrEmpty(column.HintMenu))
                    {
                        if (hintMenus == null)
                        {
                            hintMenus = new Dictionary<string, string>();
                        }
                        // Hint menus are keyed by the visible index written as a string.
                        hintMenus.Add(index.ToString(), column.HintMenu);
                    }
                    if (column is CheckBoxColumn)
                    {
                        this.AddCheckBoxColumnIndex(index);
                    }
                    else if (column is RadioButtonColumn)
                    {
                        // The setter throws if a different radio column index was already
                        // recorded.
                        this.RadioButtonColumnIndex = index;
                    }
                    else if (column is CommandColumn)
                    {
                        this.CommandColumnIndex = index;
                    }
                    else if (column is RowNoColumn)
                    {
                        this.RowNoColumnTextFormat = ((RowNoColumn)column).TextFormat;
                    }
                    index++;
                }
            }

            AddScriptProperty("columnNames", columnNames);
            AddScriptProperty("checkBoxColumnIndices", checkBoxColumnIndices);
            AddScriptProperty("radioButtonColumnIndex", radioButtonColumnIndex, -1);
            AddScriptProperty("commandColumnIndex", commandColumnIndex, -1);
            AddScriptProperty("rowNoColumnTextFormat", rowNoColumnTextFormat);
            AddScriptProperty("hintMenus", hintMenus);

            AddScriptEvent("checkBoxClick", onCheckBoxClick);
            AddScriptEvent("radioButtonClick", onRadioButtonClick);
            AddScriptEvent("columnCommand", onColumnCommand);
        }
        #endregion

        #region 属性
        private int RadioButtonColumnIndex
        {
            get
            {
                return radioButtonColumnIndex;
            }
            set
            {
                // Recording the same index again is allowed, so repeating InitScript does not
                // fail. A radio column at 0 followed by another at 2 throws.
                if (radioButtonColumnIndex >= 0 && (radioButtonColumnIndex != value))
                {
                    throw new ScriptException("只支持一个 RadioButton 列");
                }
                radioButtonColumnIndex = value;
            }
        }

        private int CommandColumnIndex
        {
            get
            {
                return commandColumnIndex;
            }
            set
            {
                if (commandColumnIndex >= 0 && (commandColumnIndex != value))
                {
                    throw new ScriptException("只支持一个 CommandColumn 列");
                }
                commandColumnIndex = value;
            }
        }

        private string RowNoColumnTextFormat
        {
            get
            {
                return rowNoColumnTextFormat;
            }
            set
            {
                // The row-number column is tracked by its format string. A different format
                // throws, while an equal one is accepted.
                if (rowNoColumnTextFormat != null && (rowNoColumnTextFormat != value))
                {
                    throw new ScriptException("只支持一个行号列");
                }
                rowNoColumnTextFormat = value;
            }
        }

        /// <summary>
        /// ExpandableColumn sets this while rendering a row. DoRenderRow then uses it to write the
        /// detail row.
        /// </summary>
        internal ExpandableColumn ExpandableColumn
        {
            get
            {
                return expandableColumn;
            }
            set
            {
                expandableColumn = value;
            }
        }

        /// <summary>
        /// 显示列头
        /// </summary>
        public bool ShowHeader
        {
            get
            {
                return showHeader;
            }
            set
            {
                showHeader = value;
            }
        }

        /// <summary>
        /// 列集合
        /// </summary>
        public ColumnCollection Columns
        {
            get
            {
                return columns;
            }
        }

        /// <summary>
        /// The header row is off unless ShowHeader is set.
        /// </summary>
        private bool showHeader;

        /// <summary>
        /// 列头的 Css class
        /// </summary>
        public string HeaderCssClass
        {
            get
            {
                return headerCssClass;
            }
            set
            {
                headerCssClass = value;
            }
        }

        private string headerCssClass;

        /// <summary>
        /// 文本的 Css class
        /// </summary>
        public string TextCssClass
        {
            get
            {
                return textCssClass;
            }
            set
            {
                textCssClass = value;
            }
        }

        private string textCssClass;

        /// <summary>
        /// 偶数行文本的 Css class
        /// </summary>
        public string EvenRowTextCssClass
        {
            get
            {
                return evenRowTextCssClass;
            }
            set
            {
                evenRowTextCssClass = value;
            }
        }

        private string evenRowTextCssClass;

        /// <summary>
        /// CheckBox 的点击事件
        /// </summary>
        public string OnCheckBoxClick
        {
            get
            {
                return onCheckBoxClick;
            }
            set
            {
                onCheckBoxClick = value;
            }
        }

        /// <summary>
        /// RadioButton 的点击事件
        /// </summary>
        public string OnRadioButtonClick
        {
            get
            {
                return onRadioButtonClick;
            }
            set
            {
                onRadioButtonClick = value;
            }
        }

        /// <summary>
        /// 命令事件
        /// </summary>
        public string OnColumnCommand
        {
            get
            {
                return onColumnCommand;
            }
            set
            {
                onColumnCommand = value;
            }
        }

        /// <summary>
        /// Client handlers passed to the script as the checkBoxClick, radioButtonClick and
        /// columnCommand events.
        /// </summary>
        private string onCheckBoxClick;
        private string onRadioButtonClick;
        private string onColumnCommand;
        #endregion

        #region 呈现
        /// <summary>
        /// 计算分页数
        /// </summary>
        protected override void DoCalculatePageSize()
        {
            // GridView 不支持分页
        }


        /// <summary>
        /// 开始时的呈现
        /// </summary>
        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);

            // The top pager and an outer div are written here. EndRender closes the div after the
            // table and then writes the bottom pager.
            this.CreateThenRenderTopPagger(writer);

            writer.WriteBeginDiv();
        }

        /// <summary>
        /// 结束时的呈现
        /// </summary>
        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            // The body must run before DoRenderBody, because child column tags add themselves to
            // columns there.
            InvokeBody(writer);
            CreateBottomPagger();
            this.DoRenderBody(writer);
            writer.WriteEndTag(); // div
            this.RenderBottomPagger(writer);
        }

        /// <summary>
        /// 呈现 Body 部分
        /// </summary>
        protected override void DoRenderBody(HtmlTextWriter writer)
        {
            writer.WriteBeginTable();
            writer.WriteTableAttribute(true);
            writer.WriteClassAttribute(string.IsNullOrEmpty(CssClass) ? cGridView : CssClass);
            // Only whether Width is set matters here. The table itself gets width 100%.
            if (!string.IsNullOrEmpty(this.Width))
            {
                writer.WriteWidthAttribute("100%");
            }
            // Checked after the table start tag has already been written.
            if (columns.Count == 0)
            {
                throw new ScriptException("GridView 中至少必须有一列");
            }
            if (showHeader)
            {
                writer.WriteBeginTHead();
                writer.WriteBeginTr();
                foreach (CustomColumn col in columns)
                {
                    if (col.Visible)
                    {
                        col.RenderHeader(writer, this.headerCssClass);
                    }
                }
                writer.WriteEndTag(); // tr
                writer.WriteEndTag(); // thead
            }

            // A null data source produces a table with no tbody.
            ICollection dataSource = GetPageDataSource();
            if (dataSource != null)
            {
                writer.WriteBeginTBody();
                // When the header is shown, its cells carry the widths, so the first row needs
                // them only when there is no header.
                bool renderWidth = !showHeader;
                bool isFirstRow = true;
                foreach (object rowData in dataSource)
                {
                    DoRowRendering(rowData);
                    this.DoRenderRow(writer, rowData, renderWidth && isFirstRow);
                    if (isFirstRow)
                    {
                        isFirstRow = false;
                    }
                }
                writer.WriteEndTag(); // tbody
            }
            writer.WriteEndTag(); // table
        }

        private void DoRenderRow(HtmlTextWriter writer, object rowData, bool renderWidth)
        {
            writer.WriteBeginTr();

            RenderRowDataKeyValue(writer, rowData);

            // Hidden-column values become tr attributes, so they must be written before any cell.
            foreach (CustomColumn col in columns)
            {
                if (col is HiddenColumn)
                {
                    HiddenColumn hidden = (HiddenColumn)col;
                    string name = hidden.Name;
                    if (string.IsNullOrEmpty(name))
                    {
                        throw new ScriptException("HiddenColumn 必须设置 Name 属性");
                    }
                    // Name "id" gives an attribute "_id" holding the row's DataField text.
                    writer.WriteAttribute("_" + name, ContentTag.GetRowDataText(rowData, hidden.DataField));
                }
            }
            string textCssClass = GetRowCssClass(this.textCssClass, this.evenRowTextCssClass);
            int index = 0;
            foreach (CustomColumn col in columns)
            {
                if (col.Visible)
                {
                    col.RenderText(writer, rowData, renderWidth, textCssClass);
                    // Counts visible cells, which gives the detail row its colspan.
                    index++;
                }
            }

            writer.WriteEndTag(); // tr

            if (expandableColumn != null)
            {
                // The detail row follows the closed tr and is written after every data row.
                expandableColumn.RenderChild(writer, textCssClass, index);
            }
        }

        /// <summary>
        /// 呈现表格
        /// </summary>
        protected override void DoRenderRow(HtmlTextWriter writer, IHashObject rowData)
        {
            // This entry point always writes column widths.
            this.DoRenderRow(writer, rowData, true);
        }
        #endregion

        #region 方法
        /// <summary>
        /// 增加列
        /// </summary>
        /// <param name="column">要增加的列</param>
        public void AddColumn(CustomColumn column)
        {
            // The grid is set before the column is added. The order of calls sets the column
            // order.
            column.SetGridView(this);
            columns.Add(column);
        }

        /// <summary>
        /// Returns the position among visible columns, or -1 when the column is hidden or absent.
        /// With A visible, B hidden and C visible, C gives 1.
        /// </summary>
        internal int VisibleIndexOf(CustomColumn value)
        {
            int visibleIndex = 0;
            foreach (CustomColumn col in columns)
            {
                if (col.Visible)
                {
                    if (col == value)
                    {
                        return visibleIndex;
                    }
                    visibleIndex++;
                }
            }
            return -1;
        }

        internal void AddFloatHintColumn(CustomColumn column)
        {
            if (floatHintColumnIndices == null)
            {
                floatHintColumnIndices = new List<int>();
            }
            int index = column.VisibleIndex;
            // Rows repeat the registration, so duplicates are skipped.
            if (!floatHintColumnIndices.Contains(index))
            {
                floatHintColumnIndices.Add(index);
            }
        }

        private void AddCheckBoxColumnIndex(int index)
        {
            if (checkBoxColumnIndices == null)
            {
                checkBoxColumnIndices = new List<int>();
            }
            if (!checkBoxColumnIndices.Contains(index))
            {
                checkBoxColumnIndices.Add(index);
            }
        }
        #endregion
    }
}
