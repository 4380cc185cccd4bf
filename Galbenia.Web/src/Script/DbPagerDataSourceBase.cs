/*
 * Runs DoQuery once and caches the resulting DataTable per user and pager in the session cache, or
 * in a field when there is no user. Counts, pages, sorting, filtering and summaries are then all
 * served from that table's DefaultView. Setting query parameters clears the cache, except while
 * reporting when NeedRequeryWhenReporting is false. Setting sort orders or filters applies them to
 * the cached view and refreshes TableFilterCache. Every write to the cache also clears the filter
 * info stored under the same table name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

using Galbenia.Common;
using Galbenia.Web.Caches;
using Galbenia.Web.Constants;
using Galbenia.Web.DataSources;
using Galbenia.Web.Models;
using Galbenia.Web.Script;

namespace Galbenia.Web.Script
{
	[Serializable]
	public abstract class DbPagerDataSourceBase : CustomDbPagerDataSource, IPagerDataCalcSummary, IPagerDataSourceGetQueryParams, IPagerDataSourceServerBinding, IPagerDataSourceSupportsShowAll, IMemoryPagerDataSource
	{
		/// <summary>
		/// This field and the two after it are not serialized, so they reset to defaults after
		/// deserialization.
		/// </summary>
		[NonSerialized]
		private bool serverBinding;
		[NonSerialized]
		private bool showAll;
		[NonSerialized]
		private DataTable queryCacheForTestOnly;

		private string tableName;

		protected abstract DataTable DoQuery();

		public abstract object GetQueryParams();

		protected DbPagerDataSourceBase()
		{

		}

		/// <summary>
		/// DataTable名字，每个查询都有不同的名字，避免和其他查询冲突
		/// </summary>
		public string TableName
		{
			get
			{
				// Built from UserIdentifier and PagerId, so each user's pager gets its own cache
				// key.
				return GalbeniaConstants.GetDataTableName(UserIdentifier, PagerId);
			}
		}
		/// <summary>
		/// 带筛选，排序等
		/// </summary>
		/// <returns></returns>
		public DataTable GetQuery(bool getCount = false)
		{
			// On a cache miss the fresh query is sorted, filtered and cached. The base-info join
			// and formula columns below are added on every call and are not cached.
			DataTable queryCache = QueryCache();
			if (queryCache == null)
			{
				queryCache = GetDataTable(queryCache);
				SetSortAndFilter(queryCache);
			}

			DataTable dt = queryCache;
			if (ShowBaseInfoExpand && Settings.IGetBaseInfoExpand != null)
			{
				dt = Settings.IGetBaseInfoExpand.JoinBaseInfo(queryCache, GridExpandInfoId);
			}
			if (HasReportFormula && Settings.IFormulaProvider != null)
			{
				dt = Settings.IFormulaProvider.GetReportFormulaData(dt, GridExpandInfoId, ColumnData);
			}
			TableFilterCache.DealCacheTable(dt, getCount);
			return dt;
		}

		protected internal virtual DataTable GetQueryData(bool getCount = false)
		{
			DataTable queryCache = QueryCache();
			// Unlike GetQuery, this path adds the base-info join and formula data before caching,
			// so later calls reuse them.
			if (queryCache == null)  //页面刚加载时读取第一页会走此分支
			{
				queryCache = GetDataTable(queryCache);
				if (ShowBaseInfoExpand && Settings.IGetBaseInfoExpand != null)
				{
					queryCache = Settings.IGetBaseInfoExpand.JoinBaseInfo(queryCache, GridExpandInfoId);
				}
				if (HasReportFormula && Settings.IFormulaProvider != null)
				{
					queryCache = Settings.IFormulaProvider.GetReportFormulaData(queryCache, GridExpandInfoId, ColumnData);
				}
				SetSortAndFilter(queryCache);
			}
			else if (Filter != null || MulFilter != null || Order != null)
			{
				TableFilterCache.DealCacheTable(queryCache, getCount);
			}
			else
			{
				// With no filter or order, filter processing runs as a non-count call, and the
				// view's row filter is rebuilt unless only a count is needed.
				TableFilterCache.DealCacheTable(queryCache, false);
				if (!getCount && queryCache != null && queryCache.Columns.Count > 0)
				{
					string dvFilter = GetDataViewFilter(queryCache);
					queryCache.DefaultView.RowFilter = dvFilter;
				}
			}

			return queryCache;
		}

		protected void SetSortAndFilter(DataTable queryCache)
		{
			if (Orders != null && Orders.Length > 0)
			{
				//这个排序对于横向统计的表头列，比如“备注”是不存在与原始表格的，在创建DataView后，
				//对table进行Sort会报错
				Orders = Orders.Where(a => queryCache.Columns.Contains(a.DataField)).ToArray();
			}
			// Orders were already reduced to existing columns, so the sort string cannot name a
			// column that is missing from the table.
			string s = Orders.GetDataViewSort();
			CacheDataTable(queryCache);  //设置完Sort再CacheDataTable完全无意义

			//泛型的实体类的表里存在Column为int32的ClientID列时，设置Sort会报错。
			//所以需要if (UseMemorySort && queryCache != null && queryCache.Columns.Count > 0)
			if (UseMemorySort && queryCache != null && queryCache.Columns.Count > 0)
			{
				// An empty order list falls back to GetQueryViewSort, which returns an empty
				// string in this class.
				queryCache.DefaultView.Sort = !string.IsNullOrEmpty(s) ? s : GetQueryViewSort();
			}

			if (queryCache != null && queryCache.Columns.Count > 0)
			{
				string dvFilter = GetDataViewFilter(queryCache);
				queryCache.DefaultView.RowFilter = dvFilter;
			}
		}

		protected virtual DataTable GetDataTable(DataTable queryCache)
		{
			queryCache = DoQuery();
			queryCache.TableName = TableName;
			return queryCache;
		}
		/// <summary>
		/// Without a user identifier the table is kept in a field instead, so the source still
		/// works without a session.
		/// </summary>
		protected internal void CacheDataTable(DataTable queryCache)
		{
			if (UserIdentifier != null)
			{
				queryCache.TableName = TableName;
				SessionCacheManager.Add(UserIdentifier, PagerId, queryCache);
				// Clears filter info for this table name so stale info is not used with the new
				// table.
				TableFilterCache.RemoveInfo(queryCache.TableName);
			}
			else
			{
				queryCacheForTestOnly = queryCache;
			}
		}

		protected internal virtual string GetQueryViewSort()
		{
			return string.Empty;
		}
		public DataTable QueryCache()
		{
			if (UserIdentifier != null)
			{
				object cachedObj = SessionCacheManager.Get(UserIdentifier, PagerId);
				if (cachedObj == null)
				{
					return null;
				}
				DataTable queryCache = (DataTable)cachedObj;
				// The name is reset on every read so it always matches the current user and pager.
				queryCache.TableName = TableName;
				return queryCache;
			}
			else
			{
				return queryCacheForTestOnly;
			}
		}
		/// <summary>
		/// 返回不带筛选和排序的结果
		/// </summary>
		public DataTable QueryData
		{
			get
			{
				return GetQueryData();
			}
		}
		/// <summary>
		/// 是否重新查询并读取数据：
		/// true：重新查询，更新数据库。
		/// false：不重新查询数据库，仅根据最近的查询结果重新计算；
		/// </summary>
		public bool NeedRequeryWhenReporting { get; set; } = true;

		public bool UseMemorySort { get; set; } = true;

		/// <summary>
		/// 清除查询后的缓存
		/// </summary>
		public override void InvalidateCache()
		{
			SessionCacheManager.Remove(UserIdentifier, PagerId);
			TableFilterCache.RemoveInfo(GalbeniaConstants.GetDataTableName(UserIdentifier, PagerId));
		}

		public override void SetQueryParams(IHashObject queryParams)
		{
			base.SetQueryParams(queryParams);
			// While reporting with NeedRequeryWhenReporting false, the cached result is kept and
			// recalculated instead of queried again.
			if (!IsReporting || NeedRequeryWhenReporting)
			{
				InvalidateCache();
			}
		}

		public override void SetOrders(DataOrder[] orders)
		{
			base.SetOrders(orders);
			// Read before the cache might be dropped, so the current row filter can be put back on
			// the table that GetQueryData returns.
			string dvFilter = LastDataViewFilter;
			if (!UseMemorySort)
			{
				// When sorting is not done in memory, the cache is dropped so GetQueryData runs
				// DoQuery again.
				InvalidateCache();
			}
			DataTable dt = GetQueryData(true);
			if (UseMemorySort)
			{
				if (dt != null && dt.Columns.Count > 0
				    && (orders == null || orders.Length == 0 || dt.Columns.Contains(orders[0].DataField))
				   )
				{
					// Sets zh-CN as the table's culture, so string columns are sorted by that
					// culture's comparison rules.
					dt.Locale = CultureInfo.GetCultureInfo("zh-CN");
					dt.DefaultView.Sort = orders.GetDataViewSort();
				}
				TableFilterCache.InitCacheInfo(dt);
			}

			if (!string.IsNullOrEmpty(dvFilter))
			{
				dt.DefaultView.RowFilter = dvFilter;
			}
		}

		public override void SetFilter(DataFilter filter, DataMulFilter mulFilter)
		{
			base.SetFilter(filter, mulFilter);
			if (filter == null && mulFilter == null)
			{
				// Clearing both filters returns before the view is touched.
				return;
			}

			DataTable dt = GetQueryData();

			if (dt.Columns.Count == 0)
			{
				return;
			}
			string dvFilter = GetDataViewFilter(dt);
			try
			{
				dt.DefaultView.RowFilter = dvFilter;
			}
			catch (Exception ex)
			{
				// Wraps the failure so the message shows the filter expression that was rejected.
				throw new InvalidOperationException(string.Format("设置过滤失败，“{0}”", dvFilter), ex);
			}
			TableFilterCache.InitCacheInfo(dt);
		}

		private string LastDataViewFilter
		{
			get
			{
				DataTable queryCache = QueryCache();
				return queryCache == null ? null : queryCache.DefaultView.RowFilter;
			}
		}


		#region IPagerDataSourceServerBinding 成员

		void IPagerDataSourceServerBinding.SetServerBinding(bool value)
		{
			this.serverBinding = value;
		}

		void IPagerDataSourceServerBinding.SetShowAll(bool value)
		{
			this.showAll = value;
		}

		#endregion

		#region CollectionPagerDataSource 成员

		/// <summary>
		/// 根据前端设置的查询条件
		/// </summary>
		/// <returns></returns>
		public override int GetItemCount()
		{
			return GetQueryData(true).DefaultView.Count;
		}

		public override object GetItemList(int first, int count)
		{
			DataTable dt = GetQueryData();
			// Without server binding, rows go through DbHelper.DataTableToItemList; with server
			// binding but not show-all, through DataTableToObjectList, where a negative count
			// means every row; with show-all the whole table is returned.
			if (!serverBinding)
			{
				return DbHelper.DataTableToItemList(dt, first, count);
			}

			if (!showAll)
			{
				if (count < 0)
				{
					count = dt.Rows.Count;
				}
				return DbHelper.DataTableToObjectList(dt, first, count);
			}

			return dt;
		}

		#endregion

		#region IPagerDataCalcSummary 成员
		protected internal virtual DataTable GetQueryDataForSummary()
		{
			return GetQueryData(true);
		}

		/// <summary>
		/// Fills only items that have no Value yet. Count takes the number of rows in the view;
		/// Sum, Min, Max and Average are accumulated over the view's rows, skipping rows the
		/// optional row filter rejects, and values that are null, DBNull, infinite or NaN.
		/// </summary>
		void IPagerDataCalcSummary.CalcSummaryItems(SummaryItemCollection items)
		{
			DataView dv = GetQueryDataForSummary().DefaultView;
			int count = dv.Count;

			List<SummaryItem> requireCalcItems = new List<SummaryItem>();
			foreach (SummaryItem item in items)
			{
				if (item.Value != null)
				{
					continue;
				}
				if (item.SummaryKind == SummaryKind.Count)
				{
					item.Value = count;
					continue;
				}
				if (item.SummaryKind == SummaryKind.Sum
					|| item.SummaryKind == SummaryKind.Min
					|| item.SummaryKind == SummaryKind.Max
					|| item.SummaryKind == SummaryKind.Average)
				{
					item.Value = null;
					requireCalcItems.Add(item);
				}
			}

			IPagerDataCalcSummaryRowFilter rowFilter = this as IPagerDataCalcSummaryRowFilter;
			if (requireCalcItems.Count > 0)
			{
				IList<SummaryItem> misNumList = new List<SummaryItem>();
				IList<SummaryItem> overflowList = new List<SummaryItem>();

				for (int i = 0; i < count; i++)
				{//遍历结果表所有行，凡是需要统计的列都累加
					DataRow row = dv[i].Row;
					if (rowFilter != null && !rowFilter.FilterRow(row))
					{
						continue;
					}
					foreach (SummaryItem item in requireCalcItems)
					{
						object valueObject = row[item.DataField];
						if (valueObject == null || valueObject == DBNull.Value || NumberUtils.IsInfinityOrNaN(valueObject))
						{
							continue;
						}

						object totalValue = item.Value;
						if (item.SummaryKind == SummaryKind.Min || item.SummaryKind == SummaryKind.Max)
						{
							IComparable total;
							if (totalValue != null)
							{
								total = (IComparable)totalValue;
							}
							else
							{
								// The first usable value seeds Min or Max, so the comparison below
								// leaves it unchanged.
								total = (IComparable)valueObject;  //初始化一个
								item.Value = valueObject;
							}
							if (item.SummaryKind == SummaryKind.Min)
							{
								if (total.CompareTo(valueObject) > 0)
								{
									item.Value = valueObject;
								}
							}
							else if (item.SummaryKind == SummaryKind.Max)
							{
								if (total.CompareTo(valueObject) < 0)
								{
									item.Value = valueObject;
								}
							}
						}
						else
						{
							// This is zero with one decimal place, so sums keep at least one
							// decimal digit: 0.0 + 5 gives 5.0.
							decimal valueNumber = new decimal(0, 0, 0, false, 1);
							if (valueObject is string)
							{
								string str = valueObject as string;
								//出现****时，合计也以****显示
								if (!decimal.TryParse(str, out valueNumber) && str == "****" && !misNumList.Contains(item))
								{
									misNumList.Add(item);
								}
							}
							else
							{
								try
								{
									valueNumber = (decimal)Convert.ChangeType(valueObject, typeof(decimal));
								}
								catch (OverflowException)
								{
									// A value that is too large for decimal is skipped; the total
									// goes on without it.
									continue;
								}
							}
							decimal baseTotal = totalValue == null ? new decimal(0, 0, 0, false, 1) : (decimal)totalValue;
							try
							{
								item.Value = baseTotal + GetValueForSummary(item.DataField, valueNumber);
							}
							catch (OverflowException)
							{
								// An overflow in the running sum marks the item; it is set to null
								// after the loop.
								if (!overflowList.Contains(item))
								{
									overflowList.Add(item);
								}
							}
						}
					}
				}

				foreach (SummaryItem item in requireCalcItems)
				{
					if (item.SummaryKind == SummaryKind.Average && count > 0 && item.Value is decimal)
					{//计算平均值
						// Divides by the view's row count, which includes rows the row filter
						// skipped; a sum of 10.0 over 4 rows gives 2.50.
						item.Value = Math.Round((decimal)item.Value / count, 2);
					}
				}

				// Runs after the averages and before the overflow step, so an item that is both
				// masked and overflowed ends up null.
				foreach (SummaryItem item in misNumList)
				{
					item.Value = "****";
				}
				foreach (SummaryItem item in overflowList)
				{
					item.Value = null;
				}
			}
		}

		private decimal GetValueForSummary(string dataField, decimal value)
		{
			// Rounding through DoGetValueForSummary happens only when the global setting is on;
			// otherwise the raw value is added.
			if (!Settings.DbPagerDataSourceRoundValueForSummary)
			{
				return value;
			}
			return DoGetValueForSummary(dataField, value);
		}

		protected virtual decimal DoGetValueForSummary(string dataField, decimal value)
		{
			return value;
		}

		#endregion

		internal IHashObjectList GetPreloadItems(string fields)
		{
			DataTable dt = QueryData;
			IHashObjectList items = new HashObjectList();
			List<DataColumn> columns = new List<DataColumn>();

			// Empty names, as from a trailing comma, are skipped; the last decimal column listed
			// becomes the amount column.
			string[] columnNames = fields.Split(',');
			DataColumn amountCol = null;
			foreach (string columnName in columnNames)
			{
				if (string.IsNullOrEmpty(columnName))
				{
					continue;
				}
				DataColumn column = dt.Columns[columnName];
				columns.Add(column);
				if (column.DataType == typeof(decimal))
				{
					amountCol = column;
				}
			}
			if (amountCol == null)
			{
				throw new System.Exception(fields + " 中没有金额字段");
			}

			for (int i = 0; i < dt.Rows.Count; i++)
			{
				DataRow row = dt.Rows[i];
				// Only a DBNull amount skips a row; rows with 0 are still included.
				if (row[amountCol] == DBNull.Value)
				{//标准集成汇总表中，如果没数据就会删除已有的，所以0也有数据，也预加载数据
					continue;
				}

				HashObject item = new HashObject();
				// Records the row's position in the table's Rows collection, not in the sorted or
				// filtered view.
				item["__rowIndex"] = i;
				foreach (DataColumn column in columns)
				{
					item[column.ColumnName] = row[column];
				}
				items.Add(item);
			}

			return items;
		}

		/// <summary>
		/// 获取数据源是否使用内存分页
		/// </summary>
		/// <returns>是否为内存分页</returns>
		public bool GetIsMemoryPager()
		{
			return true;
		}
	}
}
