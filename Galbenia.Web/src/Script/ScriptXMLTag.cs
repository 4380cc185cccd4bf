/*
 * Provides abstract pager data sources whose subclasses supply DoSum and DoQuery. The sum result
 * is computed once and cached, and also provides the item count. Setting query parameters or
 * multi-filters discards it. Query results are post-processed in a fixed order: base-info join,
 * report formula columns, then sorting. The generic subclass also keeps a typed copy of the query
 * parameters.
 */
namespace Galbenia.Web.Script
{
    using System;
    using Galbenia.Web.DataSources;

    [Serializable]
    public abstract class SpPagerDataSourceBase : CustomDbPagerDataSource, IPagerDataSourceGetQueryParams
    {
        /// <summary>
        /// A null sumCache means the sums must be recomputed; itemCount is valid only after
        /// GetSumData has filled the cache.
        /// </summary>
        private IHashObject sumCache;
        private int itemCount;

        protected SpPagerDataSourceBase()
        {
        }

        public IHashObject GetSumData()
        {
            if (sumCache == null)
            {
                sumCache = DoSum(out itemCount);
            }
            return sumCache;
        }

        public override void InvalidateCache()
        {
            sumCache = null;
        }

        public override void SetQueryParams(IHashObject queryParams)
        {
            base.SetQueryParams(queryParams);
            this.sumCache = null;
        }

        public override void SetMulQueryParams(string mulDataFilter)
        {
            base.SetMulQueryParams(mulDataFilter);
            this.sumCache = null;
        }

        /// <summary>
        /// The count comes from DoSum's out parameter, so the first call runs the full sum query.
        /// </summary>
        public override int GetItemCount()
        {
            GetSumData();
            return itemCount;
        }

        /// <summary>
        /// A null table from the query gives null; otherwise every row of the table is converted.
        /// </summary>
        public override object GetItemList(int first, int count)
        {
            System.Data.DataTable dt = GetDataTable(first, count);
            if (dt == null)
            {
                return null;
            }

            return DbHelper.DataTableToItemList(dt, 0, dt.Rows.Count);
        }

        public System.Data.DataTable GetDataTable(int first, int count)
        {
            return InternalDoQuery(first, count);
        }

        protected abstract IHashObject DoSum(out int itemCount);
        protected abstract System.Data.DataTable DoQuery(int first, int count);
        public abstract object GetQueryParams();

        /// <summary>
        /// Formula columns are added before the sort because the sort can refer to them. A sort
        /// expression the table cannot apply is ignored. Orders is cleared after each query, so a
        /// requested ordering applies to one query only.
        /// </summary>
        protected internal virtual System.Data.DataTable InternalDoQuery(int first, int count)
        {
            System.Data.DataTable resultDt = DoQuery(first, count);

            if (resultDt != null && this.ShowBaseInfoExpand && Settings.IGetBaseInfoExpand != null)
            {
                resultDt = Settings.IGetBaseInfoExpand.JoinBaseInfo(resultDt, GridExpandInfoId);
            }

            if (resultDt != null && this.HasReportFormula && Settings.IFormulaProvider != null)
            {
                resultDt = Settings.IFormulaProvider.GetReportFormulaData(resultDt, GridExpandInfoId, base.ColumnData);
            }
            if (resultDt != null && resultDt.Columns.Count > 0 && this.Orders != null && resultDt.Rows.Count > 0)
            {
                // 报表指标公式产生了新的列，必须先处理公式字段的添加，再进行排序
                try
                {
                    resultDt.DefaultView.Sort = PagerDataSourceExtensions.GetDataViewSort(
                        this.Orders, null, string.Empty);
                }
                catch (Exception)
                {
                }
            }

            this.Orders = null;

            return resultDt;
        }

        /// <summary>
        /// The multi-filter's SQL expression is forwarded only when a multi-filter is given; a null
        /// one leaves the multi-filter query parameters unchanged.
        /// </summary>
        public override void SetFilter(Models.DataFilter filter, Models.DataMulFilter mulFilter)
        {
            base.SetFilter(filter, mulFilter);
            if (mulFilter == null)
            {
                return;
            }

            SetMulQueryParams(mulFilter.SqlExpr);
        }
    }

    [Serializable]
    public abstract class SpPagerDataSource<T> : SpPagerDataSourceBase where T : new()
    {
        /// <summary>
        /// Starts as a default-constructed T and is replaced by a converted copy whenever
        /// SetQueryParams is called.
        /// </summary>
        protected T queryParams;

        protected SpPagerDataSource()
        {
            queryParams = new T();
        }

        public override void SetQueryParams(IHashObject queryParams)
        {
            base.SetQueryParams(queryParams);
            this.queryParams = ConvertToType<T>(queryParams);
        }

        public override object GetQueryParams()
        {
            return this.queryParams;
        }

        /// <summary>
        /// The filter is also copied onto the typed parameters when T derives from PagerParamsBase;
        /// for other types only the base class receives it.
        /// </summary>
        public override void SetMulQueryParams(string mulDataFilter)
        {
            base.SetMulQueryParams(mulDataFilter);
            if (this.queryParams is Models.PagerParamsBase)
            {
                (this.queryParams as Models.PagerParamsBase).DataMulFilter = mulDataFilter;
            }
        }
    }
}
