/*
 * Renders a chart as an img tag whose picture another request builds from parameters left in the
 * session. Most properties write straight into a shared ChartParams object. Width and Height live
 * in the control's style and DecimalScale in its own field, and all three are copied into
 * ChartParams only when BeginRender runs. BeginRender then stores ChartParams in the session under
 * the control's ClientID and points the image at Chart/Image.gspx with the same ID, which ties the
 * image request to that session entry.
 */
using ZedGraph;

namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// 图表控件,包括:线性图,柱状图,饼图,散点图,走势图
	/// </summary>
	public class Chart : WebControlEx
	{
		private string ImageSrc()
		{
            return PageTag.SysUIRootPath + "Chart/Image.gspx?ID=" + this.ClientID;
		}

		protected override string GetScriptTypeName()
		{
			return "Chart";
		}

		protected override void InitScript()
		{
			base.InitScript();
			this.AddScriptProperty("mode", this.Mode);
			this.AddScriptProperty("isValueVisible", this.IsValueVisible);
		}

        /// <summary>
        /// Width, Height and DecimalScale must be set before this runs, because this is where they
        /// are copied into the parameters that go into the session.
        /// </summary>
        protected override void BeginRender(HtmlTextWriter writer)
        {
            // 在会话中存储图表参数
            chartParams.Width = Width;
            chartParams.Height = Height;
            // Saved sizes are read back from chartParams after the assignments above, so they hold
            // the same values as Width and Height.
            chartParams.SavedWidth = this.chartParams.Width;
            chartParams.SavedHeight = this.chartParams.Height;
            chartParams.DecimalScale = decimalScale;
            // The session key is the ClientID, which ImageSrc also passes as ID in the query
            // string; the two must stay in step for the image request to find these parameters.
            this.context.Session[ClientID] = chartParams;
            base.BeginRender(writer);
            writer.WriteBeginImg();
            writer.WriteSrcAttribute(this.ImageSrc());
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            writer.WriteEndInlineTag();
        }

        /// <summary>
        /// Shared backing store for most chart properties; the object itself is what gets placed in
        /// the session.
        /// </summary>
        private ChartParams chartParams = new ChartParams();
		/// <summary>
		/// 是否绘制三维效果
		/// </summary>
		public bool IsGradientColor
		{
			get { return chartParams.IsGradientColor; }
			set { chartParams.IsGradientColor = value; }
		}
		/// <summary>
		/// 标签显示方式
		/// </summary>
		public ChartLegendPos LegendPos
		{
			get { return chartParams.legendPos; }
			set { chartParams.legendPos = value; }
		}
		/// <summary>
		/// 饼图显示明细类型
		/// </summary>
		public PieLabelType PieLabelType
		{
			get { return chartParams.pieLabelType; }
			set { chartParams.pieLabelType = value; }
		}
		/// <summary>
		/// 详细图表数据字体名称
		/// </summary>
		public string LabelDetailFontName
		{
			get { return chartParams.LabelDetailFontName; }
			set { chartParams.LabelDetailFontName = value; }
		}
		/// <summary>
		/// 图例字体名称
		/// </summary>
		public string LegendFontName
		{
			get { return chartParams.LegendFontName; }
			set { chartParams.LegendFontName = value; }
		}
		/// <summary>
		/// 详细图表数据字体大小
		/// </summary>
		public int LabelDetailFontSize
		{
			get { return chartParams.LabelDetailFontSize; }
			set { chartParams.LabelDetailFontSize = value; }
		}
		/// <summary>
		/// 图例字体大小
		/// </summary>
		public int LegendFontSize
		{
			get { return chartParams.LegendFontSize; }
			set { chartParams.LegendFontSize = value; }
		}
		/// <summary>
		/// 图表模式
		/// </summary>
		public ChartMode Mode
		{
			get { return chartParams.Mode; }
			set { chartParams.Mode = value; }
		}
		/// <summary>
		/// 图表宽度
		/// </summary>
		public int Width
		{
            get { return this.Style.Width; }
            set { this.Style.Width = value; }
		}
		/// <summary>
		/// 图表高度
		/// </summary>
		public int Height
		{
            get { return this.Style.Height; }
            set { this.Style.Height = value; }
		}
		/// <summary>
		/// 数据源
		/// </summary>
		public ChartDataSourceBase DataSource
		{
			get { return chartParams.DataSource; }
			set { chartParams.DataSource = value; }
		}
		/// <summary>
		/// 设置图标顶部标题
		/// </summary>
		public string Title
		{
			get { return chartParams.Title; }
			set { chartParams.Title = value; }
		}
		/// <summary>
		/// 设置图表左侧标题
		/// </summary>
		public string AxisXTitle
		{
			get { return chartParams.AxisXTitle; }
			set { chartParams.AxisXTitle = value; }
		}
		/// <summary>
		/// 设置图表右侧标题
		/// </summary>
		public string AxisYTitle
		{
			get { return chartParams.AxisYTitle; }
			set { chartParams.AxisYTitle = value; }
		}
		/// <summary>
		/// 图表外框颜色
		/// </summary>
		public string Color
		{
			// The getter returns ToString of the converted color held in chartParams, which need
			// not match the string given to the setter.
			get { return chartParams.Color.ToString(); }
			set { chartParams.Color = ChartCommon.ToColor(value); }
		}
		/// <summary>
		/// 标签颜色
		/// </summary>
		public string LegendColor
		{
			get { return chartParams.LegendColor.ToString(); }
			set { chartParams.LegendColor = ChartCommon.ToColor(value); }
		}
		/// <summary>
		/// 图形数据小数点位数
		/// </summary>
		public int DecimalScale
		{
			get { return decimalScale; }
			set { decimalScale = value; }
		}
		/// <summary>
		/// 图表背景色
		/// </summary>
		public string PanelColor
		{
			get { return chartParams.PanelColor.ToString(); }
			set { chartParams.PanelColor = ChartCommon.ToColor(value); }
		}
		/// <summary>
		/// 是否显示图形选项值
		/// </summary>
		public bool IsValueVisible
		{
			// Derived from PieLabelType rather than stored: only Name counts as hidden. Setting
			// true turns Name into Value and keeps any other label type, and setting false forces
			// Name; for example, with PieLabelType Name, setting true leaves it Value.
			get
			{
				return !(chartParams.pieLabelType == PieLabelType.Name);
			}
			set
			{
				if (value)
				{
					if (chartParams.pieLabelType == PieLabelType.Name)
					{
						chartParams.pieLabelType = PieLabelType.Value;
					}
				}
				else
				{
					chartParams.pieLabelType = PieLabelType.Name;
				}
			}
		}

		/// <summary>
		/// Stays in the control until BeginRender copies it into chartParams.
		/// </summary>
		private int decimalScale = 4;
    }
}
