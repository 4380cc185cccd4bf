namespace Galbenia.Web.Common.Database
{
	/// <summary>
	/// Marks a data source whose column expands are sent with every page, not only the first.
	/// </summary>
	public interface IPagerDataColumnExpandOnEveryPage
	{
	}
}
