/*
 * Base pages for database-backed script pages. DbPage exposes the context's DbHelper and can clear
 * the cached data source of a pager that is kept in session under its ID. DbPage<T> adds a typed
 * parameter object. It starts as an empty T and is replaced when SetPageParams converts the
 * incoming dictionary to T.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using Galbenia.Web.Script.Internal;
using FirebirdSql.Data.FirebirdClient;
using Galbenia.Data;
using Galbenia.Web.Caches;

namespace Galbenia.Web.Script
{
	/// <summary>
	/// DbPage 页面基类
	/// </summary>
	public class DbPage : Page
	{
		protected DbHelper DbHelper
		{
			// The helper is looked up again on every access and is not stored in a field.
			get { return DbHelper.GetContextDbHelper(); }
		}

		/// <summary>
		/// 使指定GridView的DataSource缓存无效
		/// </summary>
		/// <param name="pagerId">Grid组件的Id</param>
		protected void InvalidatePagerDataSourceCache(string pagerId)
		{
			PagerInfo pager=PagerExts.GetPagerInfo(Session,pagerId,true);
			// A pager with no data source has no cache to clear, so the method returns quietly.
			if(pager.DataSource==null)
				return; //数据源为空
            pager.DataSource.InvalidateCache();
		}

		protected object GetPagerDataSourceColumnExpands(object dataSource)
		{
            return PagerInfoExtensions.GetDataSourceColumnExpands(dataSource);
		}
	}

	public class DbPage<T> : DbPage where T : new()
	{
		/// <summary>
		/// 脚本页面通过PageParams属性以类型安全的方式访问页面参数
		/// </summary>
		protected T pageParams;

		public DbPage()
		{
			pageParams = new T();
		}

		public override void SetPageParams(IDictionary<string, object> pageParams)
		{
			this.pageParams = ConvertToType<T>(pageParams);
		}
	}
}
