/*
 * A grid column tag that expands into columns supplied at run time by the grid's data source.
 * DoTag requires a Grid or Column parent, and takes the grid and nesting level from it. If the
 * grid's DataSource implements IExtensionColumnData, one column per entry is built through
 * createColumn, and added to the grid. Each column gets the entry's caption, data field, summary
 * flag and extra properties, plus this tag's level, width and visibility. The tag body is rendered
 * only after that expansion.
 */
namespace Galbenia.Web.Script.UI.Columns
{
    /// <summary>
    /// 扩展列
    /// </summary>
    [ChildType(TypeName = "Column")]
    public class ExtensionColumn : Column
    {
        /// <summary>
        /// 初始化扩展列
        /// </summary>
        public ExtensionColumn()
        {
        }
    
        public override void DoTag(HtmlTextWriter writer)
        {
            // Any parent other than a Grid or a Column, including no parent, throws.
            if (parent == null || (!(parent is Grid) && !(parent is Column)))
            {
                throw new ScriptTagException("请把 <Column> 标签放到 <Grid> 标签内");
            }
            var level = 0;
            if (parent is Grid)
            {
                SetGrid((Grid)parent);
                level = 1;
                // Directly under a Grid the level is 1.
                SetLevel(level);
            }
            if (parent is Column)
            {
                var parentColumn = (Column)parent;
                SetGrid(parentColumn.Grid);
                // Under another column the level is one deeper than that column's level, so a
                // column two levels below a Grid gets level 3.
                level = parentColumn.Level + 1;
                SetLevel(level);
            }
            if (this.Grid == null)
            {
                // Returning here also skips InvokeBody, so child tags are not rendered when no
                // grid is found.
                return;
            }
            var extData = this.Grid.DataSource as IExtensionColumnData;
            if (extData == null)
            {
                // A data source without extension columns adds nothing and also skips rendering
                // the body.
                return;
            }
            foreach (var ext in extData.Columns())
            {
                Column c = createColumn(ext.ColumnType, this);
                c.Caption = ext.Caption;
                c.DataField = ext.DataField;
                // Generated columns take this tag's level, making them siblings of the extension
                // column, not its children.
                c.SetLevel(level);
                c.Width = Width;
                c.Visible = Visible;
                if (ext.IsSummary)
                {
                    // Only a true IsSummary sets the summary kind; otherwise it is left as the new
                    // column has it.
                    c.SummaryKind = ColumnSummaryKind.Sum;
                }
                // Null Properties is treated as empty. Each entry is passed to the column's script
                // unchanged.
                foreach (var property in ext.Properties ?? new HashObject())
                {
                    c.AddScriptProperty(property.Key, property.Value);
                }
                this.Grid.AddColumn(c);
            }
            InvokeBody(writer);
        }

        /// <summary>
        /// 创建列
        /// </summary>
        /// <param name="type"></param>
        /// <param name="column"></param>
        /// <returns></returns>
        private Column createColumn(GridExtensionColumnType type, ExtensionColumn column)
        {
            Column c;
            // Unknown types fall back to TextColumn, the same as ExtensionColumnEntity's default.
            switch (type)
            {                
                case GridExtensionColumnType.TextColumn:
                    c = new TextColumn();
                    break;
                case GridExtensionColumnType.NumberColumn:
                    c = new NumberColumn();
                    break;
                case GridExtensionColumnType.DateColumn:
                    c = new DateColumn();
                    break;
                case GridExtensionColumnType.DateTimeColumn:
                    c = new DateTimeColumn();
                    break;                
                default:
                    c = new TextColumn();
                    break;
            }
            c.Width = column.Width;
            return c;
        }
    }
}
