/*
 * Internal pager contract that switches server binding and show-all, and exposes query parameters.
 */
namespace Galbenia.Web.DataSources
{
	internal interface IPagerDataSourceServerBinding
	{
		void SetServerBinding(bool value);
		object GetQueryParams();
		void SetShowAll(bool value);
	}
}
