/*
 * Builds a DataTable from a sequence of objects: one column per public property, optionally
 * limited to the names in columnNames, and one row per non-null item. Nullable property types are
 * unwrapped for the column types, and null values become DBNull, except nullable DateTime, which
 * becomes DateTime.MinValue.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace System
{
    public static class ListExtension
    {
        public static DataTable ToDataTable<T>(this IEnumerable<T> list, string[] columnNames = null)
        {
            // Null or empty input yields a table with no columns, since columns are only built
            // after this check.
            if (list == null || !list.Any()) { return new DataTable(); }

            //解析出列
            var type = typeof(T);
            DataTable dt = new DataTable(type.Name);
            // Names in columnNames that match no property are ignored; column order follows
            // GetProperties, not columnNames.
            PropertyInfo[] pis = columnNames == null
                ? type.GetProperties()
                : type.GetProperties().Where(p => columnNames.Contains(p.Name)).ToArray();

            foreach (var p in pis) 
            {
                var dc = new DataColumn(p.Name, GetThisType(p));
                dt.Columns.Add(dc);
            }

            //解析出行
            foreach (var t in list.Where(t => t != null)) 
            {
                DataRow dr = dt.NewRow();
                foreach (var p in pis) 
                {
                    var columnName = p.Name;
                    dr[columnName] = GetThisValue(t, p);
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }

        
        /// <summary>
        /// 获取正确的类型，防止可空类型问题
        /// </summary>
        private static Type GetThisType(PropertyInfo p) 
        {
            if (p.PropertyType.FullName.Contains("System.Nullable`1[[System.DateTime")) return typeof(DateTime);
            return Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
        }
        /// <summary>
        /// 获取正确的值，防止可空类型问题
        /// </summary>
        private static object GetThisValue(object obj, PropertyInfo p) 
        {
            if (p.PropertyType.FullName.Contains("System.Nullable`1[[System.DateTime") && p.GetValue(obj, null) == null) return DateTime.MinValue;
            // Every other null is stored as DBNull.
            return p.GetValue(obj, null) ?? DBNull.Value;
        }
    }

}
