namespace Galbenia.Web.DataSources
{
	/// <summary>
	/// 数据存储
	/// </summary>
	public interface IPagerDataStore
	{
		/// <summary>
		/// Returns a bool rather than throwing as its only result.
		/// </summary>
		bool Add(string key);
	}
}
