/*
 * Exposes a pager data source's settings as an object.
 */
namespace Galbenia.Web.Script
{
	public interface IPagerDataSourceGetSettings
	{
		object GetSettings();
	}
}
