/*
 * Provides the paged data source whose query parameters are kept as a hash object, and adds
 * subtotal rows on top of the cached query. In Subtotal state, GetQueryData regroups the cached
 * table by the group fields, appends a sum row to each innermost group, marks those rows in a
 * "__subtotal" column and caches the result. CancelSubtotal strips those rows out again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Galbenia.Web.DataSources;

namespace Galbenia.Web.Script
{

	[Serializable]
	public abstract class DbPagerDataSource : DbPagerDataSourceBase
	{
		protected IHashObject queryParams;

		protected DbPagerDataSource()
		{
			queryParams = new HashObject();
			this.PagerDataSourceState = PagerDataSourceState.Normal;
		}

		public override void SetQueryParams(IHashObject queryParams)
		{
			base.SetQueryParams(queryParams);
			this.queryParams = queryParams;
		}

		/// <summary>
		/// 不带筛选排序的缓存
		/// </summary>
		/// <returns></returns>
		protected internal override DataTable GetQueryData(bool getCount = false)
		{
			DataTable queryCache = base.GetQueryData(getCount);
			// The column check stops subtotals being added a second time to a table that is
			// already cached with them.
			if (PagerDataSourceState == PagerDataSourceState.Subtotal && !queryCache.Columns.Contains("__subtotal"))
			{
				queryCache = ConvertToSubtotalByGroups(queryCache, groupFields, subtotalFields);
				CacheDataTable(queryCache);
			}
			return queryCache;
		}

		protected internal override void CancelSubtotal()
		{
			base.CancelSubtotal();
			DataTable dt = GetQueryData();
			//将小计去掉，重新绑定分页控件
			if (dt.Columns.Contains("__subtotal"))
			{
				// Goes backwards so that removing a row does not shift the rows still to be
				// checked.
				for (int i = dt.Rows.Count - 1; i >= 0; i--)
				{
					// Normal rows have an empty "__subtotal" value; only the added sum rows carry
					// 1.
					if (!string.IsNullOrEmpty(dt.Rows[i]["__subtotal"].ToString()))
					{
						dt.Rows.RemoveAt(i);
					}
				}
				dt.Columns.Remove("__subtotal");
			}
			CacheDataTable(dt);
		}

		public override object GetQueryParams()
		{
			return queryParams;
		}
		protected DataTable ConvertToSubtotalByGroups(DataTable table, List<string> groupFields, List<string> subtotalFields)
		{
			if (groupFields == null || groupFields.Count == 0 || subtotalFields == null || subtotalFields.Count == 0)
			{
				// Without both group fields and subtotal fields, the table comes back unchanged
				// and has no "__subtotal" column.
				return table;
			}

			DataTable newTable = new DataTable();
			// The marker column is added to the source table itself, because the sum rows are
			// created from that table's schema.
			table.Columns.Add("__subtotal");
			foreach (DataColumn col in table.Columns)
			{
				DataColumn newCol = new DataColumn();
				newCol.DataType = col.DataType;
				newCol.Caption = col.Caption;
				newCol.ColumnName = col.ColumnName;
				newTable.Columns.Add(newCol);
			}
			DataRow[] rows = new DataRow[table.Rows.Count];
			table.Rows.CopyTo(rows, 0);

			List<DataRow>[] children;
			// A copy of the field list is passed because GroupByFields removes entries from the
			// list it receives.
			children = GroupByFields(rows, new List<string>(groupFields), subtotalFields, groupFields[0]);
			foreach (List<DataRow> items in children)
			{
				foreach (DataRow row in items)
				{
					DataRow newRow = newTable.NewRow();
					newRow.ItemArray = row.ItemArray;
					newTable.Rows.Add(newRow);
				}
			}
			return newTable;
		}

		private List<DataRow>[] GroupByFields(DataRow[] rows, List<string> groupFields, List<string> subtotalFields,
			string firstGroupField)
		{
			string groupField0 = groupFields[0];
			// The first field is removed from the list that was passed in.
			// ConvertToSubtotalByGroups passes a copy, so the caller's list keeps that entry.
			// Deeper levels get copies too.
			groupFields.RemoveAt(0);
			//按第一个分组字段分组
			Dictionary<string, List<DataRow>> groupTable = new Dictionary<string, List<DataRow>>();
			foreach (DataRow Row in rows)
			{
				// Null and DBNull both give "", so rows with no value in the group field fall into
				// the same group.
				string groupValue = Row[groupField0] == null ? "" : Row[groupField0].ToString();
				if (!groupTable.TryGetValue(groupValue, out List<DataRow> items))
				{
					items = new List<DataRow>();
					groupTable.Add(groupValue, items);
				}
				items.Add(Row);
			}

			List<DataRow>[] newRows = new List<DataRow>[groupTable.Values.Count];
			groupTable.Values.CopyTo(newRows, 0);

			List<List<DataRow>> result = new List<List<DataRow>>();

			// Subtotal rows are only made at the innermost level: grouping by department and then
			// month gives one subtotal per department-month, and none per department.
			if (groupFields.Count > 0)
			{//还有分组字段时，对每一组继续分组
				foreach (List<DataRow> row in newRows)
				{
					List<string> newGroupFields = new List<string>();
					newGroupFields.AddRange(groupFields.ToArray());
					result.AddRange(GroupByFields(row.ToArray(), newGroupFields, subtotalFields, firstGroupField));
				}
				return result.ToArray();
			}
			result.AddRange(newRows);
			//生成小计行
			for (int i = newRows.Length - 1; i >= 0; i--)
			{
				List<DataRow> drs = newRows[i];
				DataRow sumRow = drs[0].Table.NewRow();
				foreach (DataRow dr in drs)
				{
					//分段统计金额
					foreach (string dc in subtotalFields)
					{
						// A fresh sum row holds DBNull, whose text does not parse, so mout starts
						// at 0; rows with 10 and 5 give a subtotal of 15.
						decimal.TryParse(sumRow[dc] == null ? "0" : sumRow[dc].ToString(), out decimal mout);
						// A DBNull cell adds 0 instead of throwing.
						sumRow[dc] = mout + (Convert.IsDBNull(dr[dc]) ? 0m : Convert.ToDecimal(dr[dc]));
					}
				}
				// The label goes into the first group column when that column takes text; a numeric
				// or date column stays empty, and "__subtotal" still marks the row.
				if (sumRow.Table.Columns[firstGroupField].DataType == typeof(string))
					sumRow[firstGroupField] = "小计：";
				sumRow["__subtotal"] = 1;
				drs.Add(sumRow);
			}
			return newRows;

		}
	}
}
