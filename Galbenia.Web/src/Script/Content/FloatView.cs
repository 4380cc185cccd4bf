/*
 * Lays out a list's rows as fixed-width floating div items inside a single table cell, so the
 * items wrap across the available width. BeginRender may derive the pager page size from the width
 * before the top pager is created. EndRender runs the body, which is where a child ListTemplate
 * registers itself through SetTemplate, and requires that template. It then creates the bottom
 * pager, renders the page of rows, and writes the bottom pager after the container div.
 */
using System;
using System.Collections;
using Galbenia.Collections;
using Galbenia.Web.Common;

namespace Galbenia.Web.Script.Content
{
    [ChildType(TypeName = "ListViewControl")]
    public class FloatView : CommonListView
    {
        private const string cFloatView = "FloatView";

        private int itemMargin = -1;
        /// <summary>
        /// Cached item class, built once by GetItemCssClass.
        /// </summary>
        private string itemCssClass;
        /// <summary>
        /// Rows of items per page; 0 turns off the width-based page size.
        /// </summary>
        private int defaultRowCount;

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("columnWidth", ColumnWidth, 100);
            AddScriptProperty("itemMargin", itemMargin);
        }

        /// <summary>
        /// Returns null when no client script is needed, so no FloatView client type is named.
        /// </summary>
        protected override string GetScriptTypeName()
        {
            if (!NeedClientScript)
                return null;
            return cFloatView;
        }

        public int DefaultRowCount
        {
            get { return defaultRowCount; }
            set { defaultRowCount = value; }
        }

        public int ItemMargin
        {
            get { return itemMargin; }
            set { itemMargin = value; }
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            DoCalculatePageSize();
            CreateThenRenderTopPagger(writer);
            writer.WriteBeginDiv();
            writer.WriteClassAttribute(CssClass);
        }

        /// <summary>
        /// Page size is rows times items per row. The width comes from Style.Width, or, if that is
        /// 0, from the client width stored in the context. Items per row is the width divided by
        /// ColumnWidth using integer division: a width of 800, ColumnWidth 150 and DefaultRowCount
        /// 3 give 3 × 5 = 15. Any zero or unparseable input leaves the page size unchanged.
        /// </summary>
        protected override void DoCalculatePageSize()
        {
            if (defaultRowCount == 0 || String.IsNullOrEmpty(ColumnWidth))
                return;

            int width = Style.Width;
            if (width == 0)
                Int32.TryParse(Context[Settings.ClientWidthContextName].ToString(), out width);
            if (width == 0)
                return;

            int columnWidth = 0;
            Int32.TryParse(ColumnWidth, out columnWidth);
            if (columnWidth == 0)
                return;

            PagerPageSize = defaultRowCount * (width / columnWidth);
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);

            InvokeBody(writer);      //必须在 DoRenderBody 方法前调用，这样生成 _RowDataKeyValue
            // InvokeBody is also where the ListTemplate child calls SetTemplate, so this check has
            // to come after it.
            if (listTemplate == null)
                throw new ScriptException("FloatView 中必须有一个 ListTemplate");

            CreateBottomPagger();
            DoRenderBody(writer);

            writer.WriteEndTag();
            RenderBottomPagger(writer);
        }

        /// <summary>
        /// The whole page goes in one table cell, with each row as a floated div. The four end tags
        /// close td, tr, tbody and table, and an empty or null page still writes the empty table.
        /// </summary>
        protected override void DoRenderBody(HtmlTextWriter writer)
        {
            writer.WriteBeginTable();
            writer.WriteTableAttribute(true);
            writer.WriteWidthAttribute("100%");
            writer.WriteBeginTBody();
            writer.WriteBeginTr();
            writer.WriteBeginTd();

            ICollection dataSource = GetPageDataSource();
            if (dataSource != null)
            {
                foreach (object row in dataSource)
                    DoRenderRow(writer, row);
            }

            writer.WriteEndTag();
            writer.WriteEndTag();
            writer.WriteEndTag();
            writer.WriteEndTag();
        }

        /// <summary>
        /// Each item is a div with the item class and style and the row key attribute; the
        /// row-rendering hook runs before the template renders for this row.
        /// </summary>
        private void DoRenderRow(HtmlTextWriter writer, object rowData)
        {
            writer.WriteBeginDiv();
            writer.WriteClassAttribute(GetItemCssClass());
            writer.WriteStyleAttribute(GetItemStyle());
            RenderRowDataKeyValue(writer, rowData);
            DoRowRendering(rowData);
            listTemplate.RenderTag(writer);
            writer.WriteEndTag();
        }

        /// <summary>
        /// With ColumnWidth "120" and template style "color:red" this yields
        /// float:left;overflow:hidden;width:120px;color:red, so ColumnWidth is taken as pixels.
        /// </summary>
        protected string GetItemStyle()
        {
            string width = "";
            if (!string.IsNullOrEmpty(ColumnWidth))
                width = string.Format("width:{0}px;", ColumnWidth);

            return string.Format("float:left;overflow:hidden;{0}{1}", width, listTemplate.CssStyle);
        }

        /// <summary>
        /// Built once from the template's CssClass and reused for every item.
        /// </summary>
        protected string GetItemCssClass()
        {
            if (string.IsNullOrEmpty(itemCssClass))
                itemCssClass = "FloatItem " + listTemplate.CssClass;

            return itemCssClass;
        }

        /// <summary>
        /// Typed rows go through the same object path.
        /// </summary>
        protected override void DoRenderRow(HtmlTextWriter writer, IHashObject rowData)
        {
            DoRenderRow(writer, (object) rowData);
        }

        /// <summary>
        /// Only one ListTemplate is allowed; a second one throws.
        /// </summary>
        internal void SetTemplate(ListTemplate listTemplate)
        {
            if (this.listTemplate != null)
                throw new ScriptException("FloatView 中只能有一个 ListTemplate");

            this.listTemplate = listTemplate;
        }
    }
}
