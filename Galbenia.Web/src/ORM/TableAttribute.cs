/*
 * Marks an entity interface with its table name, lower-cased when used; a null or empty name falls
 * back to the derived name. IsCached routes key lookups to the cache provider.
 */
namespace Galbenia.Web.ORM
{
	using System;

	/// <summary>
	/// Table标注属性
	/// </summary>
	[AttributeUsage(AttributeTargets.Interface)]
	public sealed class TableAttribute : Attribute
	{
		private string tableName;
		private bool isCached;

		public TableAttribute(string tableName)
		{
			this.tableName = tableName;
		}

		/// <summary>
		/// 表名
		/// </summary>
		public string TableName
		{
			get { return tableName; }
		}

		/// <summary>
		/// 是否缓存
		/// </summary>
		public bool IsCached {
			get { return isCached; }
			set { isCached = value; }
		}
	}
}
