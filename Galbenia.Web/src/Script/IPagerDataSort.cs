/*
 * Sets the sort orders of pager data from an array.
 */
namespace Galbenia.Web.Script
{
	public interface IPagerDataSort
	{
		void SetOrders(DataOrder[] orders);
	}
}
