namespace Galbenia.Web.Caches
{
	/// <summary>
	/// 数据存储类型
	/// </summary>
	public enum DataStoreType
	{
		/// <summary>
		/// Explicit numbers keep each stored value tied to its meaning if the members are
		/// reordered.
		/// </summary>
		Memory = 0,//存在内存，url指向cahce key
		Redis = 1,//存在内存，url指向redis随机key
		Files = 2//存在文件系统，url指向物理文件
	}
}
