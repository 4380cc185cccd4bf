using System;
using System.Collections.Generic;
using System.Drawing;

namespace Galbenia.Web.Script
{
	/// <summary>
	/// 对应于图表上的一个图像
	/// </summary>
	[Serializable]
	public class ChartItem
	{
		/// <summary>
		/// Holds one series: its X labels, its Y values keyed 1..n, optional tips and bar colours,
		/// and its colours.
		/// </summary>
		public ChartItem()
		{
			this.BarColorDictionary = new Dictionary<string, string>();
		}

		/// <summary>
		/// 数据
		/// 从 1 开始编号
		/// </summary>
		private IDictionary<double, double> data = new Dictionary<double, double>();
		/// <summary>
		/// X轴标签的值，这些应该跟外部的一样
		/// </summary>
		private List<string> axisXLabels = new List<string>();
		/// <summary>
		/// 添加数据，外部提供的X轴標簽應該是相應的而無需載後面添加
		/// </summary>
		/// <param name="axisXCoordinate">X軸座標</param>
		/// <param name="axisYCoordinate">Y軸座標</param>
		public void AddCoordinate(string axisXCoordinate, double axisYCoordinate)
		{
			// The key is the label count after the add, so keys run 1, 2, 3… and stay in step with
			// AxisXLabels.
			this.AxisXLabels.Add(axisXCoordinate);
			//這是ZedGraph的要求，數據項的下標必須從1開始計數
			this.data.Add((double)this.AxisXLabels.Count, axisYCoordinate);
		}
		/// <summary>
		/// 添加数据，外部提供的X轴標簽應該是相應的而無需載後面添加
		/// </summary>
		/// <param name="axisXCoordinate">X軸座標</param>
		/// <param name="axisYCoordinate">Y軸座標</param>
		/// <param name="tip">數據提示 </param>
		public void AddCoordinate(string axisXCoordinate, double axisYCoordinate, string tip)
		{
			this.AddCoordinate(axisXCoordinate, axisYCoordinate);
			// Tips and barColors stay null until an overload that takes them is first used. Mixing
			// overloads leaves these lists shorter than the data.
			if (this.tips == null)
			{
				this.tips = new List<string>();
			}
			this.tips.Add(tip);
		}
		/// <summary>
		/// 添加数据，外部提供的X轴標簽應該是相應的而無需載後面添加
		/// </summary>
		/// <param name="axisXCoordinate">X軸座標</param>
		/// <param name="axisYCoordinate">Y軸座標</param>
		/// <param name="tip">數據提示 </param>
		/// <param name="barColor">柱的颜色，只有Bar类型的时候有效且此时必须全部设置颜色</param>
		public void AddCoordinate(string axisXCoordinate, double axisYCoordinate, string tip, string barColor)
		{
			this.AddCoordinate(axisXCoordinate, axisYCoordinate, tip);
			if (this.barColors == null)
			{
				this.barColors = new List<string>();
			}
			// Dictionary.Add throws on a repeated label, so X labels must be unique when bar
			// colours are given.
			this.BarColorDictionary.Add(axisXCoordinate, barColor);
			this.barColors.Add(barColor);
		}
		/// <summary>
		/// 添加数据，外部提供的X轴標簽應該是相應的而無需載後面添加
		/// </summary>
		/// <param name="axisXCoordinate">X軸座標</param>
		/// <param name="axisYCoordinate">Y軸座標</param>
		public void AddCoordinate(string axisXCoordinate, decimal axisYCoordinate)
		{
			// The decimal value is converted to double, so very precise values may lose digits.
			this.AddCoordinate(axisXCoordinate, Convert.ToDouble(axisYCoordinate));
		}
		/// <summary>
		/// 清除所有数据点
		/// </summary>
		public void Clear()
		{
			this.data.Clear();
			// Clearing the labels as well makes numbering restart at 1.
			this.axisXLabels.Clear();
			this.tips = null;
			this.barColors = null;
			this.BarColorDictionary.Clear();
		}
		#region Internal Properties
		internal List<string> AxisXLabels
		{
			get
			{
				return this.axisXLabels;
			}
		}
		internal List<string> Tips
		{
			get
			{
				return this.tips;
			}
		}
		internal List<string> BarColors
		{
			get
			{
				return this.barColors;
			}
		}
		internal IDictionary<double, double> Data
		{
			get
			{
				return this.data;
			}
		}
		internal Dictionary<string, string> BarColorDictionary { get; private set; }
		#endregion

		/// <summary>
		/// 柱的提示信息，可以不提供
		/// </summary>
		private List<string> tips;
		/// <summary>
		/// 柱的颜色，不一定需要提供
		/// 这个地方不能那下转换。有些地方要根据网页颜色的"#3B9BD7"十六进制字符判断。
		/// 不能用Drawing.Color.FromName
		/// 			sRed = "#FF0000" : sGreen = "#00FF00" : sBlue = "#0000FF"
		///			sHotRed  = "#FF0400" : sHotGreen = "#25b100"
		/// </summary>
		private List<string> barColors;
		private Color color;
		/// <summary>
		/// 画图时使用的颜色
		/// </summary>
		public Color Color
		{
			get { return color; }
			set { color = value; }
		}
		private string title;
		/// <summary>
		/// 这一组数据的名字，比如是同一个项目（月销量）不同区域（北京，上海等）
		/// 则各个项目的数据应该有相同的Title
		/// </summary>
		public string Title
		{
			get { return title ; }
			set { title  = value; }
		}
		private string webColor;
		/// <summary>
		/// 用于图表的颜色，
		/// </summary>
		public string WebColor
		{
			get { return webColor;}
			set { webColor = value; }
		}
	}
}
