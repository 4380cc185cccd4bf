/*
 * Gives the paged data source a strongly typed parameter object that the subclass reads. The base
 * call runs first, and that can clear the cached query, before the dictionary is converted into T.
 */
using System;

using Galbenia.Common.Converters;

namespace Galbenia.Web.Script
{
	//QueryParams为指定类型的数据源
	[Serializable]
	public abstract class DbPagerDataSource<T> : DbPagerDataSourceBase where T : new()
	{
		protected T queryParams;

		protected DbPagerDataSource()
		{
			queryParams = new T();
		}
		public override object GetQueryParams()
		{
			return queryParams;
		}

		public T QueryParams { get { return queryParams; } }
		public override void SetQueryParams(IHashObject queryParams)
		{
			base.SetQueryParams(queryParams);
			this.queryParams = ConvertToType<T>(queryParams);
		}
	}
}
