/*
 * Answers a chart client's data request with a JSON chart description built from chart parameters
 * kept in session state. Initialize finds those parameters by the ID or SID query value and
 * applies query overrides for mode, bar style, title and pie labels. It then either returns a
 * configured data file as it stands or builds the description. To build it, MakeData loads the
 * data source, MakeReportData adds the title and decimals, and DealElementsData adds the axes and
 * one element per chart item for the chosen mode. A template file, when set, receives those pieces
 * through placeholder substitution. An exception is turned into a chart whose title carries the
 * message, so a failure still yields chart JSON.
 */
using System;
using System.Web;
using System.Text;
using System.Collections.Generic;

using Galbenia.Web.UI;
using Galbenia.Web.Script;
using System.IO;
using Galbenia.Web.Ajax;
using Galbenia.Web.Common;
using Galbenia.Web.Script.UI;
using Galbenia.Web.Handlers;

namespace Galbenia.Web.UI.Chart
{
    [Resolve]
    public class Data : BinaryContent
    {
        /// <summary>
        /// Sets value to -1 and returns false when the parameter is missing or empty, because the
        /// short-circuit skips TryParse and the out value must still be assigned. It also returns
        /// false when the text is not an integer, and callers then leave the matching setting
        /// unchanged.
        /// </summary>
        private bool GetInt(string name, out int value)
        {
            value = -1;
            string s = Request.QueryString[name];
            return !string.IsNullOrEmpty(s) && int.TryParse(s, out value);
        }

        /// <summary>
        /// Writes the whole response itself and ends it, with UTF-8 declared both in the content
        /// type and as the response encoding.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            
            Encoding encoding = Encoding.UTF8;
            
            Response.ContentType = "application/json; charset=" + encoding.WebName;
            Response.ContentEncoding = encoding;

            string retStr;
            
            try
            {
                // The session key comes straight from the query string, and SID is tried only when
                // ID finds nothing. If both miss, InternalError throws, so the code below never
                // sees a null chartParams.
                FlashChartParams chartParams = (FlashChartParams)Session[Request.QueryString["ID"]];

                if (chartParams == null)
                {
                    chartParams = (FlashChartParams)Session[Request.QueryString["SID"]];
                    
                    if (chartParams == null)
                    {
                        InternalError("找不到FlashChart控件！");
                    }
                }

                int intValue;

                // The integer is cast to the enum without a range check, so an undefined number
                // simply becomes an unnamed enum value.
                if (GetInt("Mode", out intValue))
                {
                    chartParams.Mode = (ChartMode)intValue;
                }

                if (GetInt("BarStyle", out intValue))
                {
                    chartParams.BarStyle = (BarStyle)intValue;
                }

                string title = Request.QueryString["Title"];
                
                if (!string.IsNullOrEmpty(title))
                {
                    chartParams.Title = title;
                }

                string s = Request.QueryString["ShowPieLabel"];
                
                if (!string.IsNullOrEmpty(s))
                {
                    // Only the exact lowercase text "true" turns labels on; any other non-empty
                    // value, including "True", turns them off.
                    chartParams.ShowPieLabel = s == "true";
                }

                string dataFile = chartParams.DataFile;
                
                // A configured data file wins over the data source and is sent as it stands, so
                // the overrides above have no effect on its content. Forward slashes become
                // backslashes before the path is joined to the application base directory.
                if (!string.IsNullOrEmpty(dataFile))
                {
                    retStr = GetFileDataByEncoding(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dataFile.Replace('/', '\\')));
                }
                else
                {
                    retStr = MakeData(chartParams);
                }
            }
            catch (Exception ex)
            {
                // Only an exception of exactly type Exception, which is what InternalError throws,
                // counts as an expected chart message. It gets a white background, grey text and
                // no log entry. Any derived type, such as a parse or overflow exception, gets a
                // yellow background and red text, and is logged.
                bool isChartException = ex.GetType() == typeof(Exception);
                
                IHashObject retObject = new HashObject();
                ((IDictionary<string, object>)retObject)["bg_colour"] = isChartException ? "#ffffff" : "#ffff00";
                
                SetTitle(retObject, ex.Message, "color: " + (isChartException ? "#999999" : "#ff0000") + "; font-family: 宋体; font-size: 15px;");
                ((IDictionary<string, object>)retObject)["x_axis"] = GetXAxis();
                ((IDictionary<string, object>)retObject)["y_axis"] = GetYAxis();
                
                // An empty bar element and default axes are included so the client can still draw
                // a chart frame around the message title.
                IHashObjectList elements = new HashObjectList();
                IHashObject elementData = new HashObject();
                
                ((IDictionary<string, object>)elementData)["type"] = "bar";
                ((IDictionary<string, object>)elementData)["values"] = new double[0];
                
                ((ICollection<IHashObject>)elements).Add(elementData);
                
                ((IDictionary<string, object>)retObject)["elements"] = elements;
                
                retStr = JavaScriptSerializer.CreateInstance().Serialize(retObject);
                
                if (!isChartException)
                {
                    InternalUtils.LogError("FlashChart数据输出出错", ex, Request);
                }
            }

            // Both the normal and the error path set retStr, so something is written in every case
            // that reaches this line.
            Response.Write(retStr);

            End();
        }

        /// <summary>
        /// The file is opened once only to test its encoding with JavaScriptResouce.IsUTF8Stream.
        /// It is then read again by path, with InternalUtils.DefaultEncoding when that test passes
        /// and Encoding.Default otherwise. A missing file throws, and Initialize's catch reports it
        /// as a logged, non-chart error.
        /// </summary>
        private static string GetFileDataByEncoding(string filename)
        {
            string fileData;
            
            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                fileData = JavaScriptResouce.IsUTF8Stream(fs) ? File.ReadAllText(filename, InternalUtils.DefaultEncoding) : File.ReadAllText(filename, Encoding.Default);
            }
            
            return fileData;
        }

        private string MakeData(FlashChartParams chartParams)
        {
            ChartDataSourceBase chartSource = chartParams.DataSource;
            ChartCommon.InitDataSource(chartSource, Request);

            // InitXYAxis and the template label lookup both read ChartItems[0], so an empty item
            // list is turned into a chart message here first.
            if (chartSource.ChartItems.Count == 0)
            {
                InternalError("没有数据！");
            }

            return MakeReportData(chartParams);
        }

        /// <summary>
        /// Keys set here follow the chart JSON names (bg_colour, title, num_decimals, x_axis,
        /// y_axis, elements) and are read back by name in the template helpers below.
        /// </summary>
        private string MakeReportData(FlashChartParams chartParams)
        {
            IHashObject data = new HashObject();
            ((IDictionary<string, object>)data)["bg_colour"] = "#ffffff";
            
            string title = chartParams.Title;
            
            if (!string.IsNullOrEmpty(title))
            {
                SetTitle(data, title);
            }

            // A scale of zero or less leaves num_decimals out, so the template placeholder for it
            // becomes an empty string.
            if (chartParams.DecimalScale > 0)
            {
                ((IDictionary<string, object>)data)["num_decimals"] = chartParams.DecimalScale;
            }

            DealElementsData(chartParams, data);

            string templateFile = chartParams.TemplateFile;
            
            // Without a template the whole hash object is serialized directly; with one, only
            // selected values are substituted into the template text.
            return !string.IsNullOrEmpty(templateFile) ? MakeTemplateData(templateFile, data, chartParams) : JavaScriptSerializer.CreateInstance().Serialize(data);
        }

        /// <summary>
        /// Each Replace substitutes every occurrence of its placeholder, and a placeholder the
        /// template lacks is simply ignored. Values are inserted without escaping, so the title
        /// text lands in the template exactly as given.
        /// </summary>
        private string MakeTemplateData(string templateFile, IHashObject data, FlashChartParams chartParams)
        {
            return GetFileDataByEncoding(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, templateFile.Replace('/', '\\')))
                .Replace("${title.text}", GetTitle(data))
                .Replace("${num_decimals}", GetNumDecimals(data))
                .Replace("${y_min}", GetYmin(data))
                .Replace("${y_max}", GetYmax(data))
                .Replace("${steps}", GetYSteps(data))
                .Replace("${x_axis.labels.labels}", GetXAsisLabels(data, chartParams))
                .Replace("${elements}", GetElements(data));
        }

        /// <summary>
        /// In pie mode no y_axis is set, so this helper and the max and min helpers below all
        /// return "0".
        /// </summary>
        private string GetYSteps(IHashObject data)
        {
            if (!data.ContainsKey("y_axis"))
            {
                return "0";
            }
            return (data["y_axis"] as HashObject)["steps"].ToString();
        }

        private string GetYmax(IHashObject data)
        {
            if (!data.ContainsKey("y_axis"))
            {
                return "0";
            }
            return (data["y_axis"] as HashObject)["max"].ToString();
        }

        private string GetYmin(IHashObject data)
        {
            if (!data.ContainsKey("y_axis"))
            {
                return "0";
            }
            return (data["y_axis"] as HashObject)["min"].ToString();
        }

        /// <summary>
        /// Labels come from the first chart item's AxisXLabels rather than from the x_axis entry,
        /// so they are filled in pie mode as well whenever any elements exist.
        /// </summary>
        private string GetXAsisLabels(IHashObject data, FlashChartParams chartParams)
        {
            if (!data.ContainsKey("elements"))
            {
                return "[]";
            }
            return JavaScriptSerializer.CreateInstance().Serialize(chartParams.DataSource.ChartItems[0].AxisXLabels.ToArray());
        }

        /// <summary>
        /// Returns an empty string when no elements were built, for example when Mode matches none
        /// of the three cases.
        /// </summary>
        private string GetElements(IHashObject data)
        {
            if (!data.ContainsKey("elements"))
            {
                return "";
            }
            return JavaScriptSerializer.CreateInstance().Serialize(data["elements"]);
        }

        private string GetNumDecimals(IHashObject data)
        {
            if (!data.ContainsKey("num_decimals"))
            {
                return "";
            }
            return data["num_decimals"].ToString();
        }

        private string GetTitle(IHashObject data)
        {
            if (!data.ContainsKey("title"))
            {
                return "";
            }
            return (data["title"] as HashObject)["text"].ToString();
        }

        /// <summary>
        /// Pie mode gets no axes. Bar and curve modes set the axes before adding elements, and a
        /// mode outside the three cases leaves elements empty.
        /// </summary>
        private void DealElementsData(FlashChartParams chartParams, IHashObject data)
        {
            IHashObjectList elements = new HashObjectList();

            switch (chartParams.Mode)
            {
                case ChartMode.Bar:
                    InitXYAxis(chartParams, data);
                    AddBarItems(chartParams, elements);
                    break;
                case ChartMode.Pie:
                    AddPieItems(chartParams, elements);
                    break;
                case ChartMode.Curve:
                    InitXYAxis(chartParams, data);
                    AddCurveItems(chartParams, elements);
                    break;
            }

            // The elements key is left out entirely when nothing was added, which the template
            // helpers test for.
            if (elements.Count > 0)
            {
                ((IDictionary<string, object>)data)["elements"] = elements;
            }
        }

        /// <summary>
        /// Builds both axis objects. X labels come from the first chart item only, while the y
        /// range covers every value of every item, rounded outward to whole steps.
        /// </summary>
        private void InitXYAxis(FlashChartParams chartParams, IHashObject data)
        {
            ChartDataSourceBase chartSource = chartParams.DataSource;
            
            // x轴
            IHashObject axisX = GetXAxis();
            
            IHashObject lables = new HashObject();
            ((IDictionary<string, object>)lables)["size"] = 12;
            ((IDictionary<string, object>)lables)["rotate"] = chartParams.RotateX;
            
            ChartItem chartItem = chartSource.ChartItems[0];
            ((IDictionary<string, object>)lables)["labels"] = chartItem.AxisXLabels.ToArray();

            ((IDictionary<string, object>)axisX)["labels"] = lables;

            ((IDictionary<string, object>)data)["x_axis"] = axisX;

            // y轴
            IHashObject axisY = GetYAxis();

            // These start values make the first data value replace both. If there is no data at
            // all, they survive until the clamps below turn them into 0 and 10.
            double minValue = double.MaxValue;
            double maxValue = double.MinValue;
            
            foreach (var chartEntity in chartSource.ChartItems)
            {
                foreach (var kvp in chartEntity.Data)
                {
                    double value = kvp.Value;
                    
                    if (value < minValue)
                    {
                        minValue = value;
                    }
                    
                    if (value > maxValue)
                    {
                        maxValue = value;
                    }
                }
            }

            // The axis always includes zero: a positive minimum becomes 0, and a maximum of zero
            // or less becomes 10.
            if (minValue > 0)
            {
                minValue = 0;
            }
            
            if (maxValue <= 0)
            {
                maxValue = 10;
            }
            
            // After the clamps min is at most 0 and max above 0, so this only fires when max is a
            // tiny positive number. It widens the range so that the step size is not computed from
            // a near-zero range.
            if ((maxValue - minValue) < 0.00000001)
            {
                maxValue += 10;
            }
            
            // Example: values 3 to 47 give min 0 and max 47, and the range 47 gives a step of 5.
            double retStep = CalcStepSize(Math.Abs(maxValue - minValue), 10);

            // Lowers min to a multiple of the step. For example, min -7 with step 5: MyMod(-7, 5)
            // is 3, so min becomes -10.
            minValue -= MyMod(minValue, retStep);
            
            // Raises max to the next multiple of the step. For example, max 47 with step 5: MyMod
            // gives 2, so max becomes 47 + 5 - 2 = 50, and the axis runs 0 to 50 in steps of 5.
            maxValue = ((MyMod(maxValue, retStep) == 0) ? maxValue : maxValue + retStep - MyMod(maxValue, retStep));

            ((IDictionary<string, object>)axisY)["min"] = minValue;
            ((IDictionary<string, object>)axisY)["max"] = maxValue;
            ((IDictionary<string, object>)axisY)["steps"] = ConvertValue(retStep);

            ((IDictionary<string, object>)data)["y_axis"] = axisY;
        }

        /// <summary>
        /// Divides the range into targetSteps parts and snaps the result to 1, 2, 5 or 10 times a
        /// power of ten.
        /// </summary>
        private static double CalcStepSize(double range, double targetSteps)
        {
            double retValue = range / targetSteps;
            
            double log = Math.Floor(Math.Log10(retValue));
            
            double pow = Math.Pow(10, log);
            
            // The leading digit is rounded half up. Example: range 23 gives 2.3, pow 1, d 2, so
            // the step is 2. Range 0.35 gives 0.035, pow 0.01, d 4, which becomes 5, so the step
            // is 0.05.
            double d = (int)((retValue / pow) + 0.5);

            // A rounded digit of 6 to 10 becomes 10, 3 to 5 becomes 5, and 2 stays 2. A digit of 1
            // falls through unchanged.
            if (d > 5)
            {
                d = 10;
            }
            else if (d > 2)
            {
                d = 5;
            }
            else if (d > 1)
            {
                d = 2;
            }

            return (d * pow);
        }

        private static IHashObject GetXAxis()
        {
            return GetAxis("#0099FF", 2);
        }

        private static IHashObject GetYAxis()
        {
            return GetAxis("#9ABD2E", 1);
        }

        private static IHashObject GetAxis(string colour, int stroke)
        {
            HashObject axis = new HashObject();
            ((IDictionary<string, object>)axis)["colour"] = colour;
            ((IDictionary<string, object>)axis)["stroke"] = stroke;
            ((IDictionary<string, object>)axis)["grid-colour"] = "#F9F5FF";
            return axis;
        }

        /// <summary>
        /// Floored modulo: the result carries the sign of y, so negative x gives a non-negative
        /// remainder when y is positive. For example, MyMod(-7, 5) = 5 * (-1.4 - (-2)) = 3. A zero
        /// divisor returns 0 instead of NaN.
        /// </summary>
        private static double MyMod(double x, double y)
        {
            if (y == 0)
            {
                return 0;
            }
            
            double a = x / y;
            
            return y * (a - Math.Floor(a));
        }

        /// <summary>
        /// Adds one pie element per chart item, so several items produce several overlaid pies.
        /// </summary>
        private void AddPieItems(FlashChartParams chartParams, IHashObjectList elements)
        {
            ChartDataSourceBase chartSource = chartParams.DataSource;

            foreach (var chartEntity in chartSource.ChartItems)
            {
                IHashObject element = new HashObject();
                ((IDictionary<string, object>)element)["type"] = "pie";
                ((IDictionary<string, object>)element)["font-family"] = "宋体";
                ((IDictionary<string, object>)element)["font-size"] = 12;
                ((IDictionary<string, object>)element)["tip"] = string.IsNullOrEmpty(chartParams.PieTip) ? "#label#<br>#val# (#percent#)" : chartParams.PieTip;
                ((IDictionary<string, object>)element)["alpha"] = 0.6;
                ((IDictionary<string, object>)element)["start-angle"] = 100;
                ((IDictionary<string, object>)element)["gradient-fill"] = true;
                ((IDictionary<string, object>)element)["no-labels"] = !chartParams.ShowPieLabel;
                ((IDictionary<string, object>)element)["colours"] = AddPieColors(chartEntity);
                ((IDictionary<string, object>)element)["animate"] = AddPieAnimate();
                ((IDictionary<string, object>)element)["values"] = AddPieValues(chartEntity);
                
                var radius = chartParams.PieRadius;
                // A radius of zero or less leaves the radius key out.
                if (radius > 0)
                {
                    ((IDictionary<string, object>)element)["radius"] = radius;
                }

                ((ICollection<IHashObject>)elements).Add(element);
            }
        }

        /// <summary>
        /// With a single chart item, each bar becomes an object carrying its own colour and tip.
        /// With several items, each item becomes a coloured series of plain values.
        /// </summary>
        private void AddBarItems(FlashChartParams chartParams, IHashObjectList elements)
        {
            ChartDataSourceBase chartSource = chartParams.DataSource;
            
            bool isSingle = (chartSource.ChartItems.Count == 1);

            // Any BarStyle other than Normal produces glass bars.
            string type = chartParams.BarStyle == BarStyle.Normal ? "bar" : "bar_glass";
            
            foreach (var chartEntity in chartSource.ChartItems)
            {
                IHashObject element = new HashObject();
                InitElement(chartEntity, type, element);
                ((IDictionary<string, object>)element)["tip"] = "#val#";
                ((IDictionary<string, object>)element)["alpha"] = 0.8;
                ((IDictionary<string, object>)element)["values"] = AddBarValues(chartEntity, isSingle, chartParams);
                ((ICollection<IHashObject>)elements).Add(element);
            }
        }

        /// <summary>
        /// Adds one line element per chart item, numbering the items so each one gets a different
        /// dot style.
        /// </summary>
        private void AddCurveItems(FlashChartParams chartParams, IHashObjectList elements)
        {
            ChartDataSourceBase chartSource = chartParams.DataSource;
            int index = 0;
            
            bool isSingle = (chartSource.ChartItems.Count == 1);
            
            foreach (var chartEntity in chartSource.ChartItems)
            {
                IHashObject element = new HashObject();
                InitElement(chartEntity, "line", element);
                ((IDictionary<string, object>)element)["width"] = chartParams.CurveWidth;
                string hintText = null;
                
                // The series title is shown in the point tip only when there are several lines,
                // since a single line needs no series name.
                if (!isSingle && !string.IsNullOrEmpty(chartEntity.Title))
                {
                    hintText = chartEntity.Title + "<br>";
                }
                
                ((IDictionary<string, object>)element)["dot-style"] = GetDotStyle(index, hintText);
                ((IDictionary<string, object>)element)["values"] = AddCurveValues(chartEntity);
                ((ICollection<IHashObject>)elements).Add(element);
                index++;
            }
        }

        private static IHashObject GetDotStyle(int index, string hintText)
        {
            IHashObject dotStyle = new HashObject();
            // Seven styles repeat in a cycle, so the ninth series (index 8) reuses index 1, an
            // anchor with 3 sides.
            index %= 7;
            switch (index)
            {
                case 0:
                    InitDotStyle(dotStyle, "hollow-dot", 4);
                    break;
                case 1:
                    InitDotAnchor(dotStyle, 3);
                    break;
                case 2:
                    InitDotAnchor(dotStyle, 4);
                    break;
                case 3:
                    InitDotStyle(dotStyle, "bow", 6);
                    break;
                case 4:
                    InitDotStyle(dotStyle, "star", 6);
                    break;
                case 5:
                    InitDotStyle(dotStyle, "solid-dot", 4);
                    break;
                case 6:
                    InitDotAnchor(dotStyle, 5);
                    break;
            }
            ((IDictionary<string, object>)dotStyle)["width"] = 1;
            ((IDictionary<string, object>)dotStyle)["tip"] = hintText + "#x_label#<br>#val#";
            return dotStyle;
        }

        private static void InitDotAnchor(IHashObject dotStyle, int sides)
        {
            InitDotStyle(dotStyle, "anchor", 5);
            ((IDictionary<string, object>)dotStyle)["sides"] = sides;
        }

        private static void InitDotStyle(IHashObject dotStyle, string type, int dotSize)
        {
            ((IDictionary<string, object>)dotStyle)["type"] = type;
            ((IDictionary<string, object>)dotStyle)["dot-size"] = dotSize;
        }

        /// <summary>
        /// The text key is set only for titled items, and the colour comes from the item's
        /// WebColor.
        /// </summary>
        private static void InitElement(ChartItem chartItem, string type, IHashObject element)
        {
            ((IDictionary<string, object>)element)["type"] = type;
            
            if (!string.IsNullOrEmpty(chartItem.Title))
            {
                ((IDictionary<string, object>)element)["text"] = chartItem.Title;
            }
            
            ((IDictionary<string, object>)element)["font-size"] = 12;
            ((IDictionary<string, object>)element)["colour"] = chartItem.WebColor;
        }

        private static void SetTitle(IHashObject data, string title)
        {
            SetTitle(data, title, "color: #778877; font-family: 宋体; font-size: 15px; text-align:center;");
        }

        /// <summary>
        /// Setting the title replaces any earlier title entry on the same object.
        /// </summary>
        private static void SetTitle(IHashObject data, string title, string style)
        {
            HashObject titleObj = new HashObject();
            titleObj["text"] = title;
            titleObj["style"] = style;
            ((IDictionary<string, object>)data)["title"] = titleObj;
        }

        /// <summary>
        /// Returns one colour per x label, not per drawn slice: a colour stored for that label is
        /// used, otherwise ChartCommon.MakeColor2 generates one from the label's position.
        /// </summary>
        private static string[] AddPieColors(ChartItem chartItem)
        {
            var codeCount = chartItem.AxisXLabels.Count;
            var retArray = new string[codeCount];

            for (var i = 0; i < codeCount; ++i)
            {
                var key = chartItem.AxisXLabels[i];
                
                if (chartItem.BarColorDictionary.TryGetValue(key, out var storedColor))
                {
                    retArray[i] = storedColor;
                }
                else
                {
                    retArray[i] = ChartCommon.MakeColor2(i);
                }
            }

            return retArray;
        }

        private static IHashObjectList AddPieAnimate()
        {
            var hashObjectItems = new HashObjectList();
            IHashObject hashObjectItem = new HashObject();
            
            ((IDictionary<string, object>)hashObjectItem)["type"] = "fade";
            
            ((ICollection<IHashObject>)hashObjectItems).Add(hashObjectItem);

            return hashObjectItems;
        }

        /// <summary>
        /// Zero values are dropped. Negative values are dropped too when any positive value exists;
        /// when none does, the negatives are kept. For example, [5, 0, -2, 3] gives slices 5 and 3,
        /// and [-1, 0, -4] gives -1 and -4.
        /// </summary>
        private static IHashObjectList AddPieValues(ChartItem chartItem)
        {
            //检查一下是否有大于0的值
            var hasGreaterZero = false;
            foreach (KeyValuePair<double, double> kvp in chartItem.Data)
            {
                if (kvp.Value > 0)
                {
                    hasGreaterZero = true;
                    break;
                }
            }
            
            IHashObjectList retObject = new HashObjectList();
            var index = 0;
            
            foreach (var kvp in chartItem.Data)
            {
                var value = kvp.Value;
                
                if (value != 0 && !(value < 0 && hasGreaterZero))
                {
                    IHashObject pieValue = new HashObject();
                    
                    ((IDictionary<string, object>)pieValue)["value"] = ConvertValue(value);

                    ((IDictionary<string, object>)pieValue)["label"] = chartItem.AxisXLabels[index];

                    var tipString = chartItem.Tips != null && index < chartItem.Tips.Count ? chartItem.Tips[index] : null;

                    if (!string.IsNullOrEmpty(tipString))
                    {
                        ((IDictionary<string, object>)pieValue)["tip"] = tipString;
                    }

                    ((ICollection<IHashObject>)retObject).Add(pieValue);
                }

                // The index advances for skipped values too, so each label and tip stays matched
                // to its original position.
                index++;
            }
            
            return retObject;
        }

        private static object AddBarValues(ChartItem chartItem, bool isSingle, FlashChartParams chartParams)
        {
            if (isSingle)
            {
                var barIndex = 0;
                
                IHashObjectList retObject = new HashObjectList();
                
                foreach (var kvp in chartItem.Data)
                {
                    IHashObject barValue = new HashObject();
                    ((IDictionary<string, object>)barValue)["top"] = ConvertValue(kvp.Value);
                    
                    // Colour precedence is the item's own colour at this position, then the
                    // chart-wide BarColor, then a generated colour based on the bar's index.
                    string barColor = chartItem.BarColors != null && barIndex < chartItem.BarColors.Count ? chartItem.BarColors[barIndex] : null;

                    if (string.IsNullOrEmpty(barColor))
                    {
                        barColor = !string.IsNullOrEmpty(chartParams.BarColor) ? chartParams.BarColor : ChartCommon.MakeColor2(barIndex);
                    }

                    ((IDictionary<string, object>)barValue)["colour"] = barColor;
                    
                    var tipString = chartItem.Tips != null && barIndex < chartItem.Tips.Count ? chartItem.Tips[barIndex] : null;
                    
                    if (!string.IsNullOrEmpty(tipString))
                    {
                        ((IDictionary<string, object>)barValue)["tip"] = tipString;
                    }
                    
                    ((ICollection<IHashObject>)retObject).Add(barValue);
                    barIndex++;
                }

                return retObject;
            }

            return AddValues(chartItem);
        }

        /// <summary>
        /// Convert.ToDecimal throws OverflowException for NaN, infinities and values beyond
        /// decimal's range, and Initialize reports that as a logged error chart.
        /// </summary>
        private static object ConvertValue(double value)
        {
            //可以去掉数字的末尾的“.0”了
            return Convert.ToDecimal(value);
        }

        private static object AddCurveValues(ChartItem chartItem)
        {
            // When tips exist, points beyond the last tip are written without a tip.
            if (chartItem.Tips != null && chartItem.Tips.Count > 0)
            {
                var curveIndex = 0;

                IHashObjectList retObject = new HashObjectList();
                
                foreach (var kvp in chartItem.Data)
                {
                    IHashObject retValue = new HashObject();
                    ((IDictionary<string, object>)retValue)["value"] = ConvertValue(kvp.Value);
                    if (curveIndex < chartItem.Tips.Count)
                    {
                        ((IDictionary<string, object>)retValue)["tip"] = chartItem.Tips[curveIndex];
                    }
                    ((ICollection<IHashObject>)retObject).Add(retValue);
                    curveIndex++;
                }
                
                return retObject;
            }
            return AddValues(chartItem);
        }

        /// <summary>
        /// Produces a plain array of the values in Data's enumeration order, without per-point tips
        /// or colours.
        /// </summary>
        private static object AddValues(ChartItem chartItem)
        {
            var valueIndex = 0;

            var retObject = new object[chartItem.Data.Count];

            foreach (var kvp in chartItem.Data)
            {
                retObject[valueIndex] = ConvertValue(kvp.Value);
                valueIndex++;
            }
            
            return retObject;
        }

        /// <summary>
        /// Throws a plain Exception on purpose, because Initialize shows exactly that type as a
        /// quiet chart message instead of logging it as an error.
        /// </summary>
        private void InternalError(string s)
        {
            throw new Exception(s);
        }
    }
}
