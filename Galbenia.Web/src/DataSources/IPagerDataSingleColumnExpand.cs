/*
 * Hook that expands one grid column from a SingleColumnExpandInfo.
 */
namespace Galbenia.Web.DataSources
{
	public interface IPagerDataSingleColumnExpand
	{
		void ExpandColumn(SingleColumnExpandInfo info);
	}
}
