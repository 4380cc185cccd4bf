/*
 * Internal contract through which a pager data source exposes its query parameters.
 */
namespace Galbenia.Web.DataSources
{
	internal interface IPagerDataSourceGetQueryParams
	{
		object GetQueryParams();
	}
}
