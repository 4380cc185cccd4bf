/*
 * Abstract tree-grid data sources that differ only in how they keep query parameters. The
 * non-generic one stores the IHashObject as given; the generic one converts it to T. Both hand the
 * parameters to the base class first. Both start with an empty parameter object, so GetQueryParams
 * has something to return before SetQueryParams runs.
 */
using System;
using System.Data.OleDb;
using System.Data.Common;
using Galbenia.Data;
using Galbenia.Common;


namespace Galbenia.Web.Script
{
	[Serializable]
	public abstract class DbTreeGridDataSource : DbTreeGridDataSourceBase
	{
		protected IHashObject queryParams;
		protected DbTreeGridDataSource(string expandIDField, string expandParentIDField, object expandRootValue) : base(expandIDField, expandParentIDField, expandRootValue)
		{
			queryParams = new HashObject();
		}

		public override void SetQueryParams(IHashObject queryParams)
		{
			base.SetQueryParams(queryParams);
			// The same reference is kept, so later changes the caller makes to it show through
			// GetQueryParams.
			this.queryParams = queryParams;
		}

		public override object GetQueryParams()
		{
			return queryParams;
		}

	}

	[Serializable]
	public abstract class DbTreeGridDataSource<T> : DbTreeGridDataSourceBase where T : new()

	{
		protected T queryParams;
		protected DbTreeGridDataSource(string expandIDField, string expandParentIDField, object expandRootValue) : base(expandIDField, expandParentIDField, expandRootValue)
		{
			queryParams = new T();
		}

		public override object GetQueryParams()
		{
			return queryParams;
		}

		public override void SetQueryParams(IHashObject queryParams)
		{
			base.SetQueryParams(queryParams);
			// The converted T replaces the default instance made in the constructor.
			this.queryParams = ConvertToType<T>(queryParams);
		}

	}
}
