/*
 * Caches pager data per user identifier and item id, and can clear one user's data or all data.
 */
namespace Galbenia.Web.Script
{
	public interface IPagerDataSourceCacheProvider
	{
		void Add(string userIdentifier, string itemID, object data);
		object Get(string userIdentifier, string itemID);
		void Remove(string userIdentifier, string itemID);
		void Clear(string userIdentifier);
		void ClearAll();
	}
}
