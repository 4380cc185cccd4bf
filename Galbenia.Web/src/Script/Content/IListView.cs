/*
 * Extends ICustomView with row operations (add, modify, delete, command, render), page updates and
 * a pager flag.
 */
using System.Web;

namespace Galbenia.Web.Script.Content
{
	public interface IListView : ICustomView
	{
		bool HasPager
		{
			get;
		}

		void AddRow(IHashObject rowData);

		void ModifyRow(IHashObject rowData);

		void DeleteRow(object keyValue, IHashObject otherParams);

		/// <summary>
		/// Writes the list and the pager to separate writers and returns a pager summary through
		/// the out parameter.
		/// </summary>
		void UpdatePage(HtmlTextWriter listViewWriter, HtmlTextWriter pagerWriter, IHashObject queryParams, int pageIndex, out object pagerDataSummary);

		void ExecuteRowCommand(object keyValue, string command, IHashObject rowData);

		void RenderRow(HtmlTextWriter writer, IHashObject rowData);
	}
}
