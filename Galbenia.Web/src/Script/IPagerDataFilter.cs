/*
 * Applies a single filter and a multi-filter to pager data.
 */
using Galbenia.Web.Models;

namespace Galbenia.Web.Script
{
	public interface IPagerDataFilter
	{
		void SetFilter(DataFilter filter, DataMulFilter mulFilter);
	}
}
