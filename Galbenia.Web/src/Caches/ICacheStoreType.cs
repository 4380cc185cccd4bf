/*
 * Lets an implementation report its cache store type as a string.
 */
namespace Galbenia.Web.Caches
{
	public interface ICacheStoreType
	{
		string StoreType();
	}
}
