/*
 * Exposes a data source plus the current row's index and data, all typed as object.
 */
namespace Galbenia.Web.Script.Content
{
	public interface IRowContainer
	{
		object DataSource
		{
			get;
		}

		object CurRowIndex
		{
			get;
		}

		object CurRowData
		{
			get;
		}
	}
}
