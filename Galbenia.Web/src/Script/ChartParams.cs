/*
 * Holds a chart's display settings (titles, fonts, sizes, colours, mode, decimal places, pie label
 * type and legend position) on top of the data-source binding it inherits. Every field is a plain
 * field with a default value.
 */
using System;
using System.Drawing;
using ZedGraph;

namespace Galbenia.Web.Script
{
	[Serializable]
	public class ChartParams : ChartDataSourceParams
	{
		public string Title = "标题";
		/// <summary>
		/// 图例字体
		/// </summary>
		internal string LegendFontName = "新宋体";
		/// <summary>
		/// 标签字体
		/// </summary>
		internal string LabelDetailFontName = "新宋体";

		internal int LegendFontSize = 12;
		/// <summary>
		/// 标签字号
		/// </summary>
		internal int LabelDetailFontSize = 12;
		internal int Width;
		internal int Height;
		internal int SavedWidth;
		internal int SavedHeight;
        internal bool IsGradientColor = true;
		/// <summary>
		/// Default chart colour, a pale blue with RGB values 200, 200, 255.
		/// </summary>
		internal Color Color = Color.FromArgb(200, 200, 255);
		internal Color PanelColor = Color.LightGoldenrodYellow;
		internal Color LegendColor = Color.White;
		internal ChartMode Mode;
		public string AxisXTitle = "X坐标";

		public string AxisYTitle = "Y坐标";

		/// <summary>
		/// 小数点位数
		/// </summary>
		internal int DecimalScale;

		internal PieLabelType pieLabelType = PieLabelType.Value;
		//饼图标签
		internal ChartLegendPos legendPos; //图例位置
	}
}
