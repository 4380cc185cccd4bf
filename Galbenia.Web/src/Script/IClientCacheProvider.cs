/*
 * Supplies client cache data as an untyped object.
 */
namespace Galbenia.Web.Script
{
	public interface IClientCacheProvider
	{
		object GetData();
	}
}
