/*
 * Per-row DataRow filter used when calculating pager summaries.
 */
using System.Data;

namespace Galbenia.Web.Script
{
	public interface IPagerDataCalcSummaryRowFilter
	{
		bool FilterRow(DataRow row);
	}
}
