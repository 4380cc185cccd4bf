/*
 * Pager data source that presents a table as a tree. The view filter keeps only rows whose
 * parent-ID column equals the root value, and these are the top level. Each page of top-level rows
 * is followed by all their descendants, found by a recursive scan of the whole table. Counting and
 * paging use top-level rows only, so a page of ten can return more than ten rows.
 */
using System;
using System.Data;
using Galbenia.Common;

namespace Galbenia.Web.Script
{
    [Serializable]
	public abstract class DbTreeGridDataSourceBase : DbPagerDataSourceBase, ITreeGridPagerDataSource	
	{
		protected DbTreeGridDataSourceBase(string expandIDField,string expandParentIDField,object expandRootValue)
		{
			// The root value may be an empty string but not null; an empty root produces a filter
			// against ''.
			if (string.IsNullOrEmpty(expandIDField) || string.IsNullOrEmpty(expandParentIDField) || expandRootValue == null)
				throw new Exception("DbTreeGridDataSourceBase必须指定expandIDField、expandParentIDField、expandRootValue参数，不能为空.");

			this.ExpandIDField = expandIDField;
			this.ExpandParentIDField = expandParentIDField;
			this.ExpandRootValue = expandRootValue;
		}

		public string ExpandIDField { get; set; }
		public string ExpandParentIDField { get; set; }
		public object ExpandRootValue		 { get; set; }

		/// <summary>
		/// Builds the DataView filter on the parent column. An empty root compares to '', a string
		/// root is quoted, and any other value is written bare. For example, parent column PID with
		/// root 0 gives PID=0.
		/// </summary>
		private string RootFilter
		{
			get
			{
				if (ExpandRootValue.ToString().IsEmpty())
					return string.Format("{0}={1}", ExpandParentIDField, "''");
				else if (ExpandRootValue.GetType() ==typeof(string))
					return string.Format("{0}='{1}'", ExpandParentIDField, ExpandRootValue);
				else
					return string.Format("{0}={1}", ExpandParentIDField, ExpandRootValue);
			}
		}

		/// <summary>
		/// Joined with AND so the base class's own restrictions still apply.
		/// </summary>
		protected override string GetDataViewFilter(DataTable table)
		{
			string viewFilter=base.GetDataViewFilter(table);
			if(!string.IsNullOrEmpty(viewFilter))
				return $"{viewFilter} AND {RootFilter}";
			return RootFilter;
		}

		public override int GetItemCount()
		{
			DataTable table=GetQueryData(true);
			// Only top-level rows are counted; descendants are not.
			return table.DefaultView.Count;
		}

		public override object GetItemList(int first,int count)
		{
			DataTable table=GetQueryData(false);
			DataView view=table.DefaultView;
			// A negative count means all top-level rows.
			if(count<0)count=view.Count;
			int copied=Math.Min(count,first<view.Count?view.Count-first:view.Count);
			// When first is past the end, paging restarts at row 0. With 25 top-level rows,
			// first=20 and count=10 copy rows 20 to 24, while first=30 copies rows 0 to 9.
			if (first < view.Count)
				copied = Math.Min(count, view.Count - first);
			else
			{
				copied = Math.Min(count, view.Count);
				first = 0;
			}

			DataTable page=table.Clone();
			for(int i=0;i<copied;i++)
			{
				DataRow row=table.DefaultView[first+i].Row;
				page.Rows.Add(row.ItemArray);
				// Each top-level row is followed directly by its descendants, depth first.
				buildChildData(table,page,row[ExpandIDField].ToString());
			}
			return DbHelper.DataTableToItemList(page,0,-1);
		}

		/// <summary>
		/// Scans every row of source, the unfiltered table, for rows whose parent ID matches id as
		/// a string, and appends each one to table. It then recurses, but not into rows whose ID is
		/// empty, equals its own parent, or equals the root value.
		/// </summary>
		private void buildChildData(DataTable source,DataTable table,string id)
		{
			for (int i = 0; i < source.Rows.Count; i++)
			{
				DataRow r = source.Rows[i];

                string p = r[ExpandParentIDField].ToString();

				if (p != id)
					continue; //不是父级查找

				table.Rows.Add(r.ItemArray);

				string eid = r[ExpandIDField].ToString();
                p = r[ExpandParentIDField].ToString();

				if (eid == p || string.IsNullOrEmpty(eid) || eid == ExpandRootValue.ToString())
					continue; //排除ROOT

				buildChildData(source, table, eid);
			}
		}
	}
}
