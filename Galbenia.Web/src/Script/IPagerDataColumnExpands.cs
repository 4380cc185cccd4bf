/*
 * Batch form that expands several columns from one ColumnExpandInfoList.
 */
namespace Galbenia.Web.Script
{
	/// <summary>
	/// 列扩展
	/// </summary>
	public interface IPagerDataColumnExpands
	{
		void ExpandColumns(ColumnExpandInfoList list);
	}
}
