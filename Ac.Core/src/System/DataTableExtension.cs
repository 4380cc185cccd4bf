/*
 * Extension methods that reshape a DataTable: keeping its first rows, keeping only named columns,
 * or mapping each row onto a new object by matching property names to column names. Each method
 * builds a new table or list and only reads the source.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace System
{
    public static class DataTableExtension
    {
        /// <summary>
        /// 截取固定行数
        /// </summary>
        public static DataTable SelectTop(this DataTable dt, int topItem)
        {
            // When the table has topItem rows or fewer, a full copy is returned; e.g. 5 rows with
            // topItem 10 gives all 5.
            if (dt.Rows.Count <= topItem)
            { return dt.Copy(); }
            // Clone copies the schema without rows, so ImportRow can add the first topItem rows
            // into matching columns.
            var newDt = dt.Clone();
            for (int i = 0; i < topItem; i++)
            { newDt.ImportRow(dt.Rows[i]); }
            return newDt;
        }

        /// <summary>
        /// 某些列筛选
        /// </summary>
        public static DataTable CopyColumns(this DataTable sourceTable, string[] columnNames)
        {
            DataTable newTable = new DataTable();
            foreach (string columnName in columnNames)
            { newTable.Columns.Add(columnName, sourceTable.Columns[columnName].DataType); }
            foreach (DataRow row in sourceTable.Rows)
            {
                DataRow newRow = newTable.NewRow();
                foreach (string columnName in columnNames)
                { newRow[columnName] = row[columnName]; }
                newTable.Rows.Add(newRow);
            }
            return newTable;
        }

        public static List<TResult> DataTableToList<TResult>(this DataTable dt) where TResult : class, new()
        {
            // Only public properties whose name matches a column are kept, since Columns.IndexOf
            // returns -1 for a missing name.
            var tResult = typeof(TResult).GetProperties();
            List<PropertyInfo> prlist = new List<PropertyInfo>();
            Array.ForEach(tResult, new Action<PropertyInfo>(p =>
            {
                if (dt.Columns.IndexOf(p.Name) != -1)
                    prlist.Add(p);
            }));

            List<TResult> result = new List<TResult>();
            foreach (DataRow row in dt.Rows)
            {
                TResult _t = (TResult)Activator.CreateInstance(typeof(TResult));
                // DBNull cells are skipped, leaving the property at its default; other cells are
                // set as they are, so their type must be assignable to the property.
                prlist.ForEach(p => { if (row[p.Name] != DBNull.Value) p.SetValue(_t, row[p.Name], null); });
                result.Add(_t);
            }

            return result;
        }
    }
}
