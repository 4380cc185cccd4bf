/*
 * Paged data source for grids: GetItemCount gives the row total and GetItemList returns a slice of
 * rows, InvalidateCache clears cached state, and the export methods shape column and summary
 * output. Settable properties carry the user, pager, page and report context that implementations
 * read while serving data.
 */
using System.Collections.Generic;
using Galbenia.Web.Script.UI;
using Galbenia.Web.Script;
using Galbenia.Web.Entity;
using Galbenia.Web.Models;

namespace Galbenia.Web.Script
{
	public interface IPagerDataSource
	{
		int GetItemCount();

		/// <summary>
		/// first is the starting item index and count is how many items to return.
		/// </summary>
		object GetItemList(int first, int count);

		void InvalidateCache();
		/// <summary>
		/// 导出表格数据
		/// </summary>
		/// <param name="list">要导出的描述信息</param>
		/// <param name="dataList">要导出数据</param>
		List<ColumnsInfo> ExportList(List<ColumnsInfo> list, _ScriptDbItemList dataList);

		SummaryItemCollection ExportSummaryItems(SummaryItemCollection items);

		string UserIdentifier { get; set; }

		string PagerId { get; set; }

		bool IsReporting { get; set; }

		string PageUrl { get; set; }

		bool RealRowItemCount { get; set; }

		/// <summary>
		/// Grid表格扩展页面口Id
		/// </summary>
		string GridExpandInfoId { get; set; }

		/// <summary>
		/// 表格是否显示会员横向扩展
		/// </summary>
		bool ShowBaseInfoExpand { get; set; }
		bool HasReportFormula { get; set; }

		Dictionary<string, ColumnDetail> ColumnData { get; set; }
	}
}
