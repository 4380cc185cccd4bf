/*
 * Holds the preset colour palettes and the helpers that chart data sources use: one reads the
 * page's query parameters into a data source, another picks a colour string for the n-th series,
 * and another turns such a string into a drawing colour. InitDataSource has to install the
 * converter before it passes on the parameters, because a typed source converts them as soon as it
 * receives them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Common;

namespace Galbenia.Web.Script
{
	/// <summary>
	/// 图表通用方法
	/// </summary>
	internal static class ChartCommon
	{
		/// <summary>
		/// Default palette for series colours, indexed by series position; used by MakeColor.
		/// </summary>
		private static string[] WebColors = new string[]
		{
			"#EB262C", //"Red", 2010-4-20增加图表颜色，要用不同颜色不能用系统调色板里的Red，Blue等颜色名
			"#8EDB47", //"Green", //这是个绿色系的颜色，不是系统颜色
			"#3B9BD7", //"Blue",
			"#F9BA29", //"Orange",
			"#6F56BC", //"Violet",
			"#FF6600", //"Gold",
		};

		/// <summary>
		/// Second palette, used through MakeColor2 with the same indexing rules.
		/// </summary>
		private static string[] WebColors2 = new string[]
        {
            "#5EA5D1",//,DodgerBlue
            "#EDBC51", //SandyBrown 灰黄
            "#8170BA", //MediumPurple
					"#F27C33", //橙黄
					"#9BD466", //YellowGreen 绿色
					"#E04F53", //IndianRed  红色
        };

		/// <summary>
		/// Does nothing when the page carries no parameter string, so the data source keeps
		/// whatever query parameters it was built with.
		/// </summary>
		public static void InitDataSource(ChartDataSourceBase dataSource, HttpRequest request)
		{
			string queryParamsString = InternalUtils.GetPageParams(request);
			if (!string.IsNullOrEmpty(queryParamsString))
			{
				JavaScriptSerializer serializer = JavaScriptSerializer.CreateInstance();
				// Must come before SetQueryParams: ChartDataSource<T> calls ConvertToType inside
				// SetQueryParams, and that call goes through this converter.
				dataSource.SetObjectConverter(new ParamsConverter(serializer, "queryParams"));
				dataSource.SetQueryParams((IDictionary<string, object>)serializer.DeserializeObject(queryParamsString));
			}
		}

		internal static string MakeColor(int index)
		{
			return MakeColor(index, WebColors);
		}
		internal static string MakeColor2(int index)
		{
			return MakeColor(index, WebColors2);
		}
		/// <summary>
		/// Created lazily the first time an index runs past a palette, then shared by both
		/// palettes.
		/// </summary>
		static Random rand = null;
		/// <summary>
		/// 首先使用预设好的颜色。不够再用随机数产生
		/// </summary>
		private static string MakeColor(int index, string[] webColors)
		{
			// Indexes inside the palette return its fixed colour; any higher index gets a random
			// colour, so a 7th series with six presets looks different on every call.
			int wcLength = webColors.Length;
			if (index < wcLength)
			{
				int curIndex = index % wcLength;
				return webColors[curIndex];
			}
			else if (rand == null)
			{
				rand = new Random();
			}
			int r = rand.Next() % 256;
			int g = rand.Next() % 256;
			int b = rand.Next() % 256;
			// Each channel is 0 to 255 and written as two upper-case hex digits, e.g. 26, 43, 60
			// gives "#1A2B3C".
			return "#" + r.ToString("X2") + g.ToString("X2") + b.ToString("X2");
		}

		/// <summary>
		/// 转换XX.Color.FromName(str);//ToColor(BarColor) //str = "#3B9BD7"括号内不能用'#'这种类型的字符串，而系统调色板里的Red，Blue等颜色名可以
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		internal static Color ToColor(string str)
		{
			// A "#RRGGBB" string is parsed channel by channel, e.g. "#3B9BD7" gives 59, 155, 215;
			// anything else is treated as a known colour name.
			if (str.StartsWith("#"))
			{
				str = str.Substring(1);
				int r = ParseRgb(str.Substring(0, 2));
				int g = ParseRgb(str.Substring(2, 2));
				int b = ParseRgb(str.Substring(4, 2));
				return Color.FromArgb(r, g, b);
			}
			return Color.FromName(str);
		}
		private static int ParseRgb(string str)
		{
			return int.Parse(str, NumberStyles.AllowHexSpecifier);
		}
	}
}
