/*
 * Key-based store for data-source table info, with add, typed get, exists and remove.
 */
namespace Galbenia.Web.Caches
{
	public interface IDataSourceTableInfoCacheManager
	{
		void Add(string key, object data);

		T Get<T>(string key);

		bool Exists(string key);

		object Remove(string key);
	}
}
