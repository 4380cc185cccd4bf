/*
 * Renders a page of rows as a table, with one row per item, or, when ColumnSplit is above 1,
 * several items side by side in each table row. The top pager is written in BeginRender. EndRender
 * runs the body first so the ListTemplate can register through SetTemplate, and fails if none did.
 * It then creates the bottom pager, writes the rows, and finally writes the bottom pager.
 */
using System.Collections;
using Galbenia.Collections;
using Galbenia.Web.Scripts;
using System.Collections.Generic;

namespace Galbenia.Web.Script.Content
{
    [ChildType(typeof(ListTemplate), TypeName = "ListViewControl")]
    public class ListView : CommonListView
    {
        private const string cListView = "ListView";
        
        /// <summary>
        /// Items per table row; 1 or less means one item per row.
        /// </summary>
        int columnSplit = 1;
        public int ColumnSplit { get { return columnSplit; } set { columnSplit = value; } }

        protected override string GetScriptTypeName()
        {
            if (!NeedClientScript)
                return null;
            return cListView;
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            CreateThenRenderTopPagger(writer);
            writer.WriteBeginDiv();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);

            InvokeBody(writer);      //必须在 DoRenderBody 方法前调用，这样生成 _RowDataKeyValue
            if (listTemplate == null)
                throw new ScriptException("ListView 中必须有一个 ListTemplate");

            CreateBottomPagger();
            DoRenderBody(writer);

            writer.WriteEndTag();
            RenderBottomPagger(writer);
        }

        protected override void DoRenderBody(HtmlTextWriter writer)
        {
            writer.WriteBeginTable();
            writer.WriteTableAttribute(true);
            // Falls back to the ListView class when CssClass is empty.
            writer.WriteClassAttribute(string.IsNullOrEmpty(CssClass) ? cListView : CssClass);

            bool hasColumnSplit = this.ColumnSplit > 1;
            bool hasColumnWidth = !string.IsNullOrEmpty(ColumnWidth);

            // The table stretches to 100% unless columns are split and each column has an explicit
            // width.
            writer.WriteWidthAttribute(hasColumnSplit && hasColumnWidth ? null : "100%");
            writer.WriteBeginTBody();

            ICollection dataSource = GetPageDataSource();
            if (dataSource != null)
            {
                // A column width applies only when split. An explicit ColumnWidth wins; otherwise
                // each column gets an even share, so ColumnSplit 3 gives 100/3 formatted with one
                // decimal, "33.3%".
                string columnWidth = !hasColumnSplit
                    ? null
                    : hasColumnWidth
                        ? ColumnWidth
                        : (100M / ((decimal) this.ColumnSplit)).ToString("n1") + "%";   // 根据 ColumnSplit 自动计算

                int index = 0;
                foreach (object row in dataSource)
                {
                    DoRowRendering(row);
                    // With ColumnSplit 3, items 0, 3 and 6 open a tr, and items 2, 5 and 8 close
                    // it.
                    if (hasColumnSplit && index % this.ColumnSplit == 0)
                        writer.WriteBeginTr();

                    DoRenderRow(writer, row, columnWidth);

                    if (hasColumnSplit && index % this.ColumnSplit == this.ColumnSplit - 1)
                        writer.WriteEndTag();

                    index++;
                }

                if (hasColumnSplit) // 如果还有空白，使用空白td占位
                {
                    // Pads an unfinished last row: 7 items at ColumnSplit 3 leave 1, so two empty
                    // cells are added and the row is closed.
                    int remains = index % this.ColumnSplit;
                    if (remains > 0)
                    {
                        for (int i = 0; i < (this.ColumnSplit - remains); i++)
                        {
                            writer.WriteBeginTd();
                            writer.WriteEndTag();
                        }
                        writer.WriteEndTag();
                    }
                }
            }

            // Closes tbody and table.
            writer.WriteEndTag();
            writer.WriteEndTag();
        }

        /// <summary>
        /// A null columnWidth means no split, so the item gets its own tr, closed at the end. In
        /// both modes the td carries the row key, top alignment and the class from GetRowCssClass,
        /// and the template renders inside it.
        /// </summary>
        private void DoRenderRow(HtmlTextWriter writer, object rowData, string columnWidth)
        {
            bool hasColumnSplit = columnWidth != null;
            if (columnWidth == null)
            {
                writer.WriteBeginTr();
                RenderRowDataKeyValue(writer, rowData);
            }

            writer.WriteBeginTd();
            RenderRowDataKeyValue(writer, rowData);
            if (hasColumnSplit)
                writer.WriteWidthAttribute(columnWidth);

            writer.WriteVAlignAttribute("top");
            string rowCssClass = GetRowCssClass(listTemplate.CssClass, listTemplate.EvenRowCssClass);
            writer.WriteClassAttribute(rowCssClass);
            listTemplate.RenderTag(writer);
            writer.WriteEndTag();

            if (!hasColumnSplit)
                writer.WriteEndTag();
        }

        /// <summary>
        /// Typed rows render without a column split.
        /// </summary>
        protected override void DoRenderRow(HtmlTextWriter writer, IHashObject rowData)
        {
            DoRenderRow(writer, rowData, null);
        }

        /// <summary>
        /// Only one ListTemplate is allowed; a second one throws.
        /// </summary>
        internal void SetTemplate(ListTemplate listTemplate)
        {
            if (this.listTemplate != null)
                throw new ScriptException("ListView 中只能有一个 ListTemplate");

            this.listTemplate = listTemplate;
        }
    }
}
