namespace Galbenia.Web.Script
{
	/// <summary>
	/// Marks a data source that returns every row for GetItemList(first, -1).
	/// </summary>
	public interface IPagerDataSourceSupportsShowAll
	{
	}
}
