/*
 * Turns pager filter and sort models into DataView filter and sort strings or SQL order-by
 * clauses. It also flattens a DataTable's default view into a _ScriptDbItemList of field names,
 * optional types and sizes, and row value arrays. Invalid filter items are skipped, and valid ones
 * are wrapped in parentheses and joined with AND. The table-aware filter strips null and not-null
 * clauses for columns that are missing or not string-typed, and can prepend the view's existing
 * RowFilter.
 */
using Galbenia.Web.Script;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace Galbenia.Web
{
    public static class PagerDataSourceExtensions
    {
        /// <summary>
        /// Strips empty-string comparisons for the null-field list first, then for the not-null
        /// list.
        /// </summary>
        private static string PrepareRowFilter(DataTable table, DataFilterItem item)
        {
            string sqlExpr = item.SqlExpr;

            sqlExpr = PrepareRowFilter(table, sqlExpr, item.NullFieldList, "Or {0} = ''");
            sqlExpr = PrepareRowFilter(table, sqlExpr, item.NotNullFieldList, "Or {0} <> ''");
            return sqlExpr;
        }

        /// <summary>
        /// For each listed field that is missing or not a string column, removes the exact
        /// formatted text, e.g. "Or Age = ''" for an int column Age. String columns keep it, and
        /// matching is exact, including case and spacing.
        /// </summary>
        private static string PrepareRowFilter(DataTable table, string sqlExpr, IList fieldList, string exceptFilterStr)
        {
            if (fieldList != null)
            {
                foreach (string fn in fieldList)
                {
                    if (!table.Columns.Contains(fn) || table.Columns[fn].DataType != typeof(string))
                    {
                        sqlExpr = sqlExpr.Replace(string.Format(exceptFilterStr, fn), "");
                    }
                }
            }
            return sqlExpr;
        }

        /// <summary>
        /// 获取Filter对象在DataTable DataView中应用的Filter字符串
        /// </summary>
        /// <param name="Filter">Filter对象</param>
        /// <returns>Filter的字符串</returns>
        public static string GetDataViewFilter(this Web.Models.DataFilter Filter)
        {
            // A null filter gives null, and one with no valid items gives an empty string. Items
            // are used as is, without the column checks of the table overload.
            if (Filter == null)
                return null;
            var Append = Filter.Append;
            System.Text.StringBuilder sb = new StringBuilder();
            foreach (DataFilterItem item in Filter.Items)
            {
                if (item.IsValid)
                {
                    if (sb.Length > 0)
                        sb.Append(" AND ");
                    // For example, valid items a=1 and b=2 give "(a=1) AND (b=2) " with a trailing
                    // space.
                    sb.Append("(" + item.SqlExpr + ") ");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// 获取Filter对象在DataTable DataView中应用的Filter字符串
        /// </summary>
        /// <param name="Filter">数据过滤</param>
        /// <param name="table">数据表</param>
        /// <returns>返回DataView过滤的条件字符串</returns>
        public static string GetDataViewFilter(this Web.Models.DataFilter Filter, DataTable table)
        {
            if (Filter == null)
                return null;
            // Stays null when no item is valid, so that case returns null rather than the view's
            // RowFilter.
            string filter = null;
            bool append = false;
            if (Filter != null)
            {
                append = Filter.Append;
                foreach (DataFilterItem item in Filter.Items)
                {
                    if (item.IsValid)
                    {
                        string s = PrepareRowFilter(table, item);
                        if (filter != null)
                            filter += " AND ";
                        filter = filter + "(" + s + ")";
                    }
                }
            }

            // Appending happens only when Append is set, some item was valid and the view already
            // has a RowFilter, e.g. RowFilter "x>0" with item a=1 gives "x>0 AND (a=1)".
            if (filter == null || string.IsNullOrEmpty(table.DefaultView.RowFilter))
                append = false;
            if (!append)
                return filter;

            return table.DefaultView.RowFilter + " AND " + filter;
        }

        /// <summary>
        /// 获取orders这个排序对象的最终排序字符串
        /// </summary>
        /// <param name="orders">排序数组</param>
        /// <param name="orderMap">字段与表达式的对应关系字典</param>
        /// <param name="isJoinOrderBy">是否连接Order By</param>
        /// <returns>返回结果</returns>
        public static string GetOrderClause(this DataOrder[] orders, IDictionary<string, string> orderMap, bool isJoinOrderBy = true)
        {
            // Null or empty orders give an empty string without the " order by " prefix.
            if (orders == null || orders.Length == 0)
                return string.Empty;

            string result = string.Empty;
            bool Flag = true;
            foreach (DataOrder order in orders)
            {
                if (Flag)
                    Flag = false;
                else
                    result += ",";

                string sdatafield = order.DataField;
                // orderMap swaps a field name for its expression, e.g. "name" mapped to "t.Name";
                // unmapped fields pass through unchanged.
                if (orderMap != null && orderMap.ContainsKey(sdatafield))
                    sdatafield = orderMap[sdatafield];

                result += SqlHelper.FilterField(sdatafield);

                if (!order.Ascending)
                    result += " desc";
            }
            if (string.IsNullOrWhiteSpace(result))
            {
                return string.Empty;
            }
            // Where FilterField returns "Name" and "Date", orders Name ascending and Date
            // descending give " order by Name,Date desc", or "Name,Date desc" when isJoinOrderBy
            // is false.
            return (isJoinOrderBy ? " order by " : "") + result;
        }

        /// <summary>
        /// 获取orders这个排序对象的最终排序字符串 如果没找到的话,那么就是默认的字符串
        /// </summary>
        /// <param name="orders">排序数组</param>
        /// <param name="orderMap">字典</param>
        /// <param name="isJoinOrderBy">是否连接Order By</param>
        /// <param name="defaultOrder">默认排序字符串</param>
        /// <returns>返回结果</returns>
        public static string GetOrderClause(this DataOrder[] orders, IDictionary<string, string> orderMap, bool isJoinOrderBy = true, string defaultOrder = "")
        {
            // Falls back to defaultOrder only when the built clause is empty; a null defaultOrder
            // gives an empty string.
            string s = GetOrderClause(orders, orderMap, isJoinOrderBy);
            if (!String.IsNullOrEmpty(s))
                return s;
            return defaultOrder ?? String.Empty;
        }

        public static string GetDataViewSort(this DataOrder[] orders, IDictionary<string, string> sortMap = null, string defaultSort = "")
        {
            // DataView sort text is the same clause without the " order by " prefix.
            return GetOrderClause(orders, sortMap, false, defaultSort);
        }


        /// <summary>
        /// A null table yields empty arrays for all four lists. Rows come from DefaultView, so its
        /// current filter and sort decide which rows appear and in what order; each row is its
        /// ItemArray.
        /// </summary>
        public static Galbenia.Web.Models._ScriptDbItemList DataTableToItemList(this DataTable table, bool isAppendfieldTypesAndSize = true)
        {
            Galbenia.Web.Models._ScriptDbItemList list = new Galbenia.Web.Models._ScriptDbItemList();
            if (table == null)
            {
                list.fields = new string[0];
                list.rows = new object[0];
                list.fieldSizes = new int[0];
                list.fieldTypes = new int[0];
                return list;
            }

            DataView dv = table.DefaultView;
            int columnCount = table.Columns.Count;
            list.fields = new string[columnCount];
            for (int i = 0; i < columnCount; i++)
            {
                string sname = table.Columns[i].ColumnName;
                list.fields[i] = sname;
            }
            // When false, fieldSizes and fieldTypes are not assigned here.
            if (isAppendfieldTypesAndSize)
            {
                list.fieldSizes = new int[columnCount];
                list.fieldTypes = new int[columnCount];

                for (int i = 0; i < columnCount; i++)
                {
                    System.Data.DataColumn dc = table.Columns[i];

                    // Both the size and the type code come from DbHelper, using the column's
                    // MaxLength and DataType; the type is stored as its integer enum value.
                    int size = Galbenia.Web.Script.DbHelper.GetFieldSize(dc.MaxLength);
                    list.fieldSizes[i] = size;
                    Galbenia.Web.Script.DataType type = Galbenia.Web.Script.DbHelper.GetFieldType(dc.DataType);

                    list.fieldTypes[i] = (int)type;
                }
            }
            int count = dv.Count;
            list.rows = new object[count > 0 ? count : 0];

            for (int i = 0; i < count; i++)
            {
                list.rows[i] = dv[i].Row.ItemArray;
            }
            return list;
        }

    }
}
