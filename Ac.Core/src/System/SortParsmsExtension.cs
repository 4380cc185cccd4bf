/*
 * Turns a list of sort fields into SqlSugar OrderByModel items or into ORDER BY clause text.
 * ToOrderList drops entries without a field name and keeps only the first entry for each name;
 * ToOrderSql builds on that list, joining each field with its direction.
 */
using Ac.Model.QueryParams;
using SqlSugar;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace System
{
    public static class SortParsmsExtension
    {
        public static List<OrderByModel> ToOrderList(this List<AcOrderByModel> orderSource)
        {
            if (orderSource == null || orderSource.Count == 0)
            {
                return new List<OrderByModel>();
            }

            // Within each group only the first item keeps its FieldName, so the later ones are
            // filtered out; e.g. [a Asc, b Desc, a Desc] gives [a Asc, b Desc].
            return  orderSource.Where(p => p.FieldName != null)
                                .GroupBy(item => item.FieldName, (key, group) => group.Select((x, i) => new OrderByModel
                                {
                                    FieldName = i == 0 ? x.FieldName : null,
                                    OrderByType = x.OrderByType
                                }))
                                .SelectMany(p => p)
                                .Where(p => p.FieldName!=null)
                                .ToList();
        }

        public static string ToOrderSql(this List<AcOrderByModel> orderSourceOld)
        {
            var orderSource =orderSourceOld.ToOrderList();

            // No usable field gives null rather than empty text.
            if (orderSource == null || orderSource.Count==0)
            {
                return null;
            }

            var sb = new StringBuilder(500);

            for (int i = 0; i < orderSource.Count; i++)
            {
                var item = orderSource[i];

                if (i > 0)
                {
                    sb.Append(" , ");
                }

                // A field holding '&' lists several columns sharing one direction; e.g. "x&y" with
                // Desc becomes x Desc , y Desc.
                if (item.FieldName.ToString().Contains("&"))
                { 
                     var oderBy=item.OrderByType == OrderByType.Asc ? " Asc" : " Desc";
                    sb.Append(string.Format(" {0} {1}", item.FieldName.ToString().Replace("&", oderBy+" , "), oderBy));
                }
                else
                {
                    sb.Append(string.Format(" {0} {1}", item.FieldName, item.OrderByType == OrderByType.Asc ? " Asc" : " Desc"));
                }
            }
            return sb.ToString();
        }
    }
}
