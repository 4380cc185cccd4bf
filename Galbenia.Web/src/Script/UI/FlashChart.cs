/*
 * Renders a Flash chart whose settings are kept in a FlashChartParams object. At render time that
 * object is stored in the session under the control's client ID. The page then emits a Flash
 * object whose data-file parameter points at a server data URL carrying the same ID, so whatever
 * serves that URL can look the settings up. InitScript passes mode, title, pie label and bar style
 * to the client script object. Width and Height are held in Style rather than in the parameters
 * object.
 */
using System;
using System.Data;
using System.Text;
using System.Web.UI;
using System.Web;
using System.Drawing.Design;
using Galbenia.Web.Design;
using System.Web.UI.WebControls;
using Galbenia.Web.Script;
using Galbenia.Web.Html;
using System.Diagnostics.CodeAnalysis;

namespace Galbenia.Web.Script.UI
{
    [Serializable]
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    internal class FlashChartParams : ChartDataSourceParams
    {
        public string Title = "";
        public ChartMode Mode;
        public int DecimalScale = 4;
        public bool ShowPieLabel = true;
        public int RotateX;

        public BarStyle BarStyle = BarStyle.Glass;
        public int CurveWidth = 1;
        public string DataFile;
        public string BarColor;
        public int PieRadius;
        public string PieTip;
        public string TemplateFile;
    }

    [ChildType(typeof(Control), TypeName = "Control")]
    public class FlashChart : WebControlEx
    {
        protected override string GetScriptTypeName()
        {
            return "FlashChart";
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("mode", Mode);
            AddScriptProperty("title", Title);
            AddScriptProperty("showPieLabel", ShowPieLabel);
            AddScriptProperty("barStyle", BarStyle);
        }

        #region 属性定义
        /// <summary>
        /// One instance per control; every chart property below reads and writes it, except Width
        /// and Height, which go to Style.
        /// </summary>
        private FlashChartParams chartParams = new FlashChartParams();

        public int Width { get { return Style.Width; } set { Style.Width = value; } }
        public int Height { get { return Style.Height; } set { Style.Height = value; } }

        public ChartMode Mode { get { return chartParams.Mode; } set { chartParams.Mode = value; } }
        public ChartDataSourceBase DataSource { get { return chartParams.DataSource; } set { chartParams.DataSource = value; } }
        public string Title { get { return chartParams.Title; } set { chartParams.Title = value; } }
        public int DecimalScale { get { return chartParams.DecimalScale; } set { chartParams.DecimalScale = value; } }
        public int RotateX { get { return chartParams.RotateX; } set { chartParams.RotateX = value; } }

        public bool ShowPieLabel { get { return chartParams.ShowPieLabel; } set { chartParams.ShowPieLabel = value; } }
        public int PieRadius { get { return chartParams.PieRadius; } set { chartParams.PieRadius = value; } }
        public string PieTip { get { return chartParams.PieTip; } set { chartParams.PieTip = value; } }

        public BarStyle BarStyle { get { return chartParams.BarStyle; } set { chartParams.BarStyle = value; } }
        public string BarColor { get { return chartParams.BarColor; } set { chartParams.BarColor = value; } }

        public int CurveWidth { get { return chartParams.CurveWidth; } set { chartParams.CurveWidth = value; } }

        public string DataFile { get { return chartParams.DataFile; } set { chartParams.DataFile = value; } }
        public string TemplateFile { get { return chartParams.TemplateFile; } set { chartParams.TemplateFile = value; } }
        #endregion


        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginDiv();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            // Zero counts as unset, so a chart with no size becomes 400 by 300 before
            // base.EndRender runs.
            if (Width == 0) Width = 400;
            if (Height == 0) Height = 300;
            base.EndRender(writer);

            // At least one of DataSource or DataFile must be set; otherwise rendering fails with a
            // missing DataSource attribute.
            if (DataSource == null && string.IsNullOrEmpty(DataFile))
                throw new MissingAttributeException("DataSource");

            string id = ClientID;
            // The entry is keyed by client ID, so two charts with the same client ID in one
            // session overwrite each other's parameters.
            Context.Session[id] = chartParams;

            string openFlashChartSwf = context.PageInfo.GetGalbeniaWebResourceUrl("UI/Flash/open-flash-chart-en.swf");

            // The chart's ID is carried in the query string: for ClientID chart1 this gives the UI
            // root path followed by Chart/Data.gspx?ID=chart1.
            string dataFileUrl = PageTag.SysUIRootPath + "Chart/Data.gspx?ID=" + id;
            string loading = "正在加载 ...";
            // Both values are URL-encoded because they travel inside one query-style parameter
            // string handed to the Flash object.
            var dic = "data-file=" + HttpUtility.UrlEncode(dataFileUrl) + "&loading=" + HttpUtility.UrlEncode(loading);


            // The Flash object fills the surrounding div at 100% by 100%, so its size follows the
            // Width and Height style.
            Galbenia.Web.Html.Flash flash = new Galbenia.Web.Html.Flash("100%", "100%", openFlashChartSwf, dic);
            string disableCodeBase = Galbenia.Configuration.AppSettings.GetString("FlashChart.DisableCodeBase");
            // The codebase is written unless the FlashChart.DisableCodeBase app setting equals
            // true, compared case-insensitively. A null setting keeps it on.
            flash.WriteCodeBase = !string.Equals(disableCodeBase, "true", StringComparison.OrdinalIgnoreCase);
            flash.ID = ClientID + "_flash";
            flash.Render(writer);
            // Pairs with the WriteBeginDiv call in BeginRender.
            writer.WriteEndTag();
        }
    }
}
