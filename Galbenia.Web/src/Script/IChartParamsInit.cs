/*
 * Hook that sets up a ChartParams instance.
 */
namespace Galbenia.Web.Script
{
	public  interface  IChartParamsInit
	{
		void SetChartParams(ChartParams chartParams);
	}
}
