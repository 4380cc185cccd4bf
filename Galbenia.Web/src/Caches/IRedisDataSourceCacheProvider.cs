namespace Galbenia.Web.Caches
{
	/// <summary>
	/// 数据存储Redis
	/// </summary>
	public interface IRedisDataSourceCacheProvider
	{
		/// <summary>
		/// 是否使用Redis
		/// </summary>
		bool UseRedis();

		/// <summary>
		/// Redis是否存在键
		/// </summary>
		/// <param name="itemID">统计键</param>
		bool RedisExistsKey(string userIdentifier, string itemID);

		/// <summary>
		/// 添加1回
		/// </summary>
		/// <param name="start">起始1开始</param>
		object Add(string userIdentifier, string itemID, int start, int stop);

		/// <summary>
		/// 获得指定统计键end索引数据
		/// </summary>
		/// <param name="start">起始1开始</param>
		object Get(string userIdentifier, string itemID, int start, int stop);

		/// <summary>
		/// Uses the same userIdentifier and itemID pair that Add and Get use to address the entry.
		/// </summary>
		int GetItemCount(string userIdentifier, string itemID);

		/// <summary>
		/// Removes the entry for one user and item pair only, not everything for that user.
		/// </summary>
		void Remove(string userIdentifier, string itemID);
	}
}
