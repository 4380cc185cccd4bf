/*
 * Converts the rows of a DataTable into ExtensionColumnEntity objects, clearing the list first.
 * Columns named caption, columntype and datafield are each optional. When one is missing, the
 * entity keeps its default: no caption or data field, and TextColumn as the type. A null or empty
 * table just clears the list, while a table with rows needs a non-null list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Galbenia.Web.Script.UI.Columns
{
    public static class ExtensionColumnMethods
    {
        public static void ToEntity(this IList<ExtensionColumnEntity> entityList, DataTable dt)
        {
            if (dt == null || dt.Rows.Count <= 0)
            {
                // The null-conditional applies only here; with rows present, a null list throws at
                // Clear.
                entityList?.Clear();
                return;
            }
            // This sets CaseSensitive on the caller's table.
            dt.CaseSensitive = false;
            entityList.Clear();
            foreach (DataRow dr in dt.Rows)
            {
                var entity = new ExtensionColumnEntity();
                if (dt.Columns.Contains("caption"))
                {
                    entity.Caption = dr["caption"].ToString();
                }
                if (dt.Columns.Contains("columntype"))
                {
                    var _columntype = dr["columntype"].ToString();
                    var colType = GridExtensionColumnType.TextColumn;

                    // Parsing ignores case, so "numbercolumn" matches NumberColumn. A value that
                    // fails to parse keeps the TextColumn default.
                    if (Enum.TryParse<GridExtensionColumnType>(_columntype, true, out colType))
                    {
                        entity.ColumnType = colType;
                    }
                }
                if (dt.Columns.Contains("datafield"))
                {
                    var _datafield = dr["datafield"].ToString();
                    entity.DataField = _datafield;
                }
                entityList.Add(entity);
            }
        }
    }
}
