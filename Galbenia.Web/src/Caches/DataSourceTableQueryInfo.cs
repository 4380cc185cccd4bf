using System;
using System.Web;
using System.Web.Caching;
using Galbenia.Configuration;
using Galbenia.Logging;
using Galbenia.Web.Constants;
using Galbenia.Web.Controls.Pagers.DataSources;

   namespace Galbenia.Web.Caches
    {

	/// <summary>
	///     表格查询缓存
	/// </summary>
	[Serializable]
    public class DataSourceTableQueryInfo
    {

		/// <summary>
		/// 表格名称
		/// </summary>
		public string TableName { get; set; }

		/// <summary>
		/// 查询参数
		/// </summary>
		public string QueryParams { get; set; }

		/// <summary>
		/// 过滤条件
		/// </summary>
		public string Filter { get; set; }

		/// <summary>
		/// 排序条件
		/// </summary>
		public string Orders { get; set; }
	}
}
