/*
 * Renders a chart as a PNG straight into the HTTP response using ZedGraph. Initialize finds
 * ChartParams in the session and applies query-string overrides for mode, value labels and zoom.
 * It then prepares the data source, calls CreateGraph and ends the response. CreateGraph draws a
 * MasterPane onto an in-memory bitmap. DoDrawPanel sets its title and legend, and
 * RenderPanelFromDataSource with AdddItemToPanel builds one pane per item for pies or one shared
 * pane for bars and curves. Initialize sets the chartParams, chartMode and isValueVisible fields
 * that every drawing step reads, so it must run first.
 */
using ZedGraph;
using System;
using System.Collections.Generic;
using Galbenia.Web.Script;
using System.Drawing.Imaging;
using System.Reflection;
using Galbenia.Web.Ajax;
using System.Drawing;
using System.IO;

namespace Galbenia.Web.UI.Chart
{
    [Resolve()]
    public class Image : BinaryContent
    {
        /// <summary>
        /// Set in Initialize, which also overwrites its Width and Height from the saved sizes times
        /// the zoom factor on each request.
        /// </summary>
        ChartParams chartParams;
        ChartMode chartMode;
        bool isValueVisible;
        Random rand = new Random();

        protected void DoDrawPanel(Graphics g, MasterPane masterPanel)
        {
            masterPanel.Title.Text = chartParams.Title;
            masterPanel.Title.IsVisible = true;
            masterPanel.Margin.All = 10;

            // The legend shows for pies, for any item count other than one, or for a single titled
            // item, unless the position is None. With zero items, Count != 1 is true and
            // short-circuits before ChartItems[0] is read. The empty-list error is raised later,
            // in RenderPanelFromDataSource.
            masterPanel.Legend.IsVisible = (chartMode == ChartMode.Pie || chartParams.DataSource.ChartItems.Count != 1 || !string.IsNullOrEmpty(chartParams.DataSource.ChartItems[0].Title)) && chartParams.legendPos != ChartLegendPos.None;
            if (masterPanel.Legend.IsVisible)
            {
                // This cast works only if the chart's legend position enum shares numeric values
                // with ZedGraph's LegendPos.
                LegendPos legendPos = (LegendPos)chartParams.legendPos;
                masterPanel.Legend.Location.Width = 30;
                masterPanel.Legend.Fill = new Fill(chartParams.LegendColor);
                switch (legendPos)
                {
                    case LegendPos.Top:
                    case LegendPos.Bottom:
                        masterPanel.Legend.IsHStack = false;
                        break;
                    default:
                        masterPanel.Legend.IsHStack = true;
                        break;
                }
                masterPanel.Legend.Position = legendPos;
                masterPanel.Legend.FontSpec.Size = chartParams.LegendFontSize;
                masterPanel.Legend.FontSpec.Family = chartParams.LegendFontName;
            }
            masterPanel.InnerPaneGap = 10;
            masterPanel.IsUniformLegendEntries = true;

            // Items must be added before SetLayout and AxisChange, so that the layout counts every
            // pane and the axis scales come from the plotted data.
            this.RenderPanelFromDataSource(masterPanel, chartParams.DataSource);
            masterPanel.Fill = new Fill(Color.White, chartParams.Color, 45);
            masterPanel.SetLayout(g, PaneLayout.SquareColPreferred);
            masterPanel.AxisChange(g);

        }

        /// <summary>
        /// Every validation failure in this class ends here as a plain Exception carrying the
        /// message.
        /// </summary>
        private static void InternalError(string s)
        {
            throw new Exception(s);
        }

        /// <summary>
        /// Each pane hides its own legend because the master pane's shared legend, set up in
        /// DoDrawPanel, lists the entries.
        /// </summary>
        private GraphPane CreatePanel(MasterPane masterPanel)
        {
            GraphPane graphPanel = new GraphPane();
            graphPanel.Fill = chartParams.IsGradientColor ? new Fill(Color.White, chartParams.Color, 45) : new Fill(chartParams.Color);
            graphPanel.Chart.Fill = chartParams.IsGradientColor ? new Fill(Color.White, chartParams.PanelColor, 45) : new Fill(chartParams.PanelColor);
            graphPanel.Legend.IsVisible = false;
            masterPanel.Add(graphPanel);
            return graphPanel;
        }

        /// <summary>
        /// Indexed by slice position and shared by every pie pane, so slice i has the same color in
        /// each pie. Initialize seeds seven fixed colors, and AdddItemToPanel appends random ones
        /// when a pie has more slices.
        /// </summary>
        List<Color> PieColors = new List<Color>();

        private void RenderPanelFromDataSource(MasterPane masterPanel, ChartDataSourceBase dataSource)
        {
            if (dataSource == null)
            {
                InternalError("Chart的datasource不能为空！");
            }
            IList<ChartItem> chartItems = dataSource.ChartItems;
            if (chartItems.Count == 0)
            {
                InternalError("必须至少有一个项目！");
            }
            GraphPane graphPanel = CreatePanel(masterPanel);

            // Pie mode uses the first pane for item 0 and creates a new titled pane for each later
            // item. Bar and curve items all go onto that first pane.
            for (int i = 0; i < chartItems.Count; i++)
            {
                if (ChartMode.Pie == chartMode)
                {
                    if (i > 0)
                    {
                        graphPanel = CreatePanel(masterPanel);
                    }
                    graphPanel.Title.Text = chartItems[i].Title;
                    graphPanel.Title.IsVisible = true;
                    this.AdddItemToPanel(graphPanel, chartItems[i]);
                }
                else
                {
                    this.AdddItemToPanel(graphPanel, chartItems[i]);
                }
            }
            if (ChartMode.Bar == chartMode || chartMode == ChartMode.Curve)
            {
                if (isValueVisible && ChartMode.Bar == chartMode)
                {
                    graphPanel.Y2Axis.Scale.Max += graphPanel.Y2Axis.Scale.MajorStep;//可以留出一点点空间
                    graphPanel.IsFontsScaled = false;//不受柱子的宽度或高度影响
                    // Builds the label format from DecimalScale. For example, 2 gives "0.##",
                    // which shows up to two decimals and drops trailing zeros.
                    var dType = "0.";
                    for (int i = 0; i < chartParams.DecimalScale; i++)
                    {
                        dType += "#";
                    }
                    BarItem.CreateBarLabels(graphPanel, false, dType);//使得显示数据
                }

                graphPanel.XAxis.Title.Text = chartParams.AxisXTitle;
                graphPanel.YAxis.Title.Text = chartParams.AxisYTitle;
                graphPanel.YAxis.Title.IsOmitMag = true;
                graphPanel.YAxis.Scale.MagAuto = false;

                // The text axis replaces the numeric X keys with the first item's AxisXLabels, so
                // every series is labeled with that item's categories.
                if (dataSource.IsBetweenLabels && chartItems.Count > 0)
                {
                    graphPanel.XAxis.MajorTic.IsBetweenLabels = true;
                    graphPanel.XAxis.Scale.TextLabels = chartItems[0].AxisXLabels.ToArray();
                    graphPanel.XAxis.Type = AxisType.Text;
                }
            }
        }

        /// <summary>
        /// In pie mode each Data entry becomes a slice that uses only its value. In other modes
        /// each key/value pair becomes an X/Y point on one bar or curve series.
        /// </summary>
        private void AdddItemToPanel(GraphPane graphPanel, ChartItem chartItem)
        {
            PointPairList col1 = new PointPairList();
            if (chartItem.Data == null)
            {
                InternalError("数据项不能为空！");
            }
            IDictionary<double, double> dict = chartItem.Data;
            int i = 0;
            foreach (KeyValuePair<double, double> item in dict)
            {
                if (chartMode == ChartMode.Pie)
                {
                    while (PieColors.Count <= i)
                    {
                        PieColors.Add(Color.FromArgb(rand.Next() % 256, rand.Next() % 256, rand.Next() % 256));
                    }
                    // AxisXLabels must hold at least as many labels as Data has entries, because
                    // slice i takes label i.
                    PieItem label = graphPanel.AddPieSlice(item.Value, PieColors[i], Color.White, 45, 0, chartItem.AxisXLabels[i++]);
                    label.ValueDecimalDigits = chartParams.DecimalScale;
                    label.PercentDecimalDigits = chartParams.DecimalScale;
                    label.LabelType = isValueVisible ? chartParams.pieLabelType : PieLabelType.None;
                    label.LabelDetail.FontSpec.Size = chartParams.LabelDetailFontSize;
                    label.LabelDetail.FontSpec.Family = chartParams.LegendFontName;
                }
                else
                {
                    col1.Add(item.Key, item.Value);
                }

            }

            if (ChartMode.Bar == chartMode)
            {
                BarItem barItem = graphPanel.AddBar(chartItem.Title, col1, chartItem.Color);
                barItem.Bar.Fill = new Fill(chartItem.Color, Color.White, chartItem.Color);
            }
            else if (chartMode == ChartMode.Curve)
            {
                LineItem curve = graphPanel.AddCurve(chartItem.Title, col1, chartItem.Color, SymbolType.Circle);
                // The new curve is already counted in CurveList, so the third curve gets
                // (SymbolType)3, and the symbols cycle through 0 to 11.
                curve.Symbol.Type = (SymbolType)(graphPanel.CurveList.Count % 12);
            }
            else if (chartMode != ChartMode.Pie)
            {
                // Any mode other than Bar, Curve and Pie ends here, including an integer from the
                // Mode query value that names no listed mode.
                InternalError("Not supported mode!");
            }
        }

        /// <summary>
        /// 创建Chart图形
        /// </summary>
        /// <param name="outputStream"></param>
        /// <param name="imageFormat"></param>
        /// <param name="showTransparency"></param>
        /// <returns></returns>
        protected MasterPane CreateGraph(Stream outputStream, ImageFormat imageFormat, bool showTransparency)
        {
            // Width and Height were zoomed in Initialize; the pane rectangle and the bitmap both
            // use them.
            RectangleF rect = new RectangleF(0, 0, chartParams.Width, chartParams.Height);
            // Create a Master Graph
            MasterPane masterPanel = new MasterPane(string.Empty, rect);
            masterPanel.Margin.All = 0;
            masterPanel.Fill.IsVisible = false;
            masterPanel.Border.IsVisible = false;

            Bitmap bitmap = new Bitmap(chartParams.Width, chartParams.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                masterPanel.ReSize(g, rect);

                this.DoDrawPanel(g, masterPanel);

                // The transparency tile is painted before Draw, so the chart is drawn over it. The
                // check reads the fill color that DoDrawPanel set.
                if (showTransparency && masterPanel.Fill.Color.A != 255)
                {
                    /*如果masterpanel的背景色是透明的，即不设置颜色，则使用默认由ZedGraph从Zedgraph工程嵌入的资源默认图片。
                    */
                    FillImageToGraphics(g);
                }
                masterPanel.Draw(g);

            }
            // The image is encoded into a MemoryStream and then copied whole to the output,
            // because GDI+ PNG encoding needs a seekable stream.
            MemoryStream memstream = new MemoryStream();
            bitmap.Save(memstream, imageFormat);
            memstream.WriteTo(outputStream);
            bitmap.Dispose();
            return masterPanel;
        }

        private void FillImageToGraphics(Graphics g)
        {
            // The resource is looked up in the assembly that contains this class, so it must be
            // embedded there under exactly this name, or InternalError throws.
            string resourceName = "ZedGraph.ZedGraph.transparency.png";
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
            if (stream == null)
            {
                InternalError("Does the Build Action of the resource " + resourceName+ " is set to Embedded Resource ?");
            }
            /*用加了透明图片的一次性Image,将整个图形的背景都清了一遍,
             * 然后再用不加透明图片的Image重画一次,就是背景透明的效果了.*/
            using (var img=new Bitmap(stream))
             using (var brush=new TextureBrush(img, System.Drawing.Drawing2D.WrapMode.Tile))
             g.FillRectangle(brush, 0, 0, chartParams.Width, chartParams.Height);
        
            stream.Close();
        }

        /// <summary>
        /// A missing or non-numeric Mode falls back to the saved mode. Any integer is cast as it
        /// stands, so "2" becomes (ChartMode)2.
        /// </summary>
        private ChartMode GetChartMode(string mode)
        {
            int iMode;
            if (mode == null || !int.TryParse(mode, out iMode))
            {
                return chartParams.Mode;
            }
            return (ChartMode)iMode;
        }

        /// <summary>
        /// Without a query value, labels show unless the pie label type is None. Otherwise only the
        /// exact, case-sensitive "true" turns them on, so "True" gives false.
        /// </summary>
        private bool GetIsValueVisible(string b)
        {
            return b == null ? chartParams.pieLabelType != PieLabelType.None : b == "true";
        }

        public override void Initialize()
        {
            base.Initialize();
            Response.ContentType = "image/x-png";
            // Seeds the first seven slice colors; any later slices get random colors in
            // AdddItemToPanel.
            this.PieColors.AddRange(new Color[] { Color.Red, Color.Blue, Color.Green, Color.Yellow, Color.SaddleBrown, Color.Violet, Color.Black });

            // The session is tried with the ID query value first, then SID, and the request fails
            // if neither finds the parameters.
            chartParams = (ChartParams)Session[Request.QueryString["ID"]];
            if (chartParams == null)
            {
                chartParams = (ChartParams)Session[Request.QueryString["SID"]];
                if (chartParams == null)
                {
                    InternalError("找不到Chart控件！");
                }
            }
            chartMode = GetChartMode(Request.QueryString["Mode"]);
            isValueVisible = GetIsValueVisible(Request.QueryString["IsValueVisible"]);
            decimal zoomFactor;
            // A zoom that does not parse or lies outside (0, 100] falls back to 1. For example,
            // SavedWidth 400 with ZoomFactor 1.5 gives Width 600, and Math.Round on a decimal
            // rounds halves to even.
            if (!decimal.TryParse(Request.QueryString["ZoomFactor"], out zoomFactor) || zoomFactor <= 0 || zoomFactor > 100)
            {
                zoomFactor = 1;
            }
            chartParams.Width = (int)Math.Round(chartParams.SavedWidth * zoomFactor);
            chartParams.Height = (int)Math.Round(chartParams.SavedHeight * zoomFactor);

            // The data source is filled from the request before drawing. One that implements
            // IChartParamsInit may then adjust chartParams.
            ChartDataSourceBase dataSource = chartParams.DataSource;
            ChartCommon.InitDataSource(dataSource, Request);
            if (dataSource is IChartParamsInit)
            {
                ((IChartParamsInit)dataSource).SetChartParams(chartParams);
            }
            // The PNG goes directly to the response output stream; the returned MasterPane is not
            // used here.
            CreateGraph(Response.OutputStream, ImageFormat.Png, true);
            End();
        }
    }
}
