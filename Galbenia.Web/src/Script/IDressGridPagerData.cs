/*
 * Grid pager data that exposes a size info list and a maximum size count.
 */
namespace Galbenia.Web.Script
{
	public interface IDressGridPagerData
	{
		IHashObject GetSizeInfoList();
		int GetMaxSizeCount();
	}
}
