/*
 * Chart kinds (bar, pie and curve) and legend placements, which include outside edges, inside
 * corners, floating and none.
 */
namespace Galbenia.Web.Script
{
	public enum ChartMode
	{
		Bar,
		Pie,
		Curve
	}

	public enum ChartLegendPos
	{
		Top,
		Left,
		Right,
		Bottom,
		InsideTopLeft,
		InsideTopRight,
		InsideBottomLeft,
		InsideBottomRight,
		Float,
		TopCenter,
		BottomCenter,
		TopFlushLeft,
		BottomFlushLeft,
		None
	}
}
