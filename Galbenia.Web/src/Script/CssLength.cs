using System;

namespace Galbenia.Web.Script {
    /// <summary>
    /// 长度相关
    /// </summary>
    public static class CssLength {
        public const string Percent100 = "100%";
        /// <summary>
        /// 解析CssProperties.Width或CssProperties.Height
        /// <code>
        /// CssLengthUnit unit;
        /// int length = Parse("100%", out unit);
        /// </code>
        /// </summary>
        /// <param name="str">长度字符串</param>
        /// <param name="unit">输出长度单位</param>
        public static int Parse(string str, out CssLengthUnit unit) {
            // Pixel is the default unit; only a trailing "%" gives Percent.
            unit = CssLengthUnit.Pixel;
            if (string.IsNullOrEmpty(str)) {
                return 0;
            }

            //去掉空格
            string ustr = str.Trim();
            string unitStr = null;
            int length;

            #region 分离长度和单位
            // The number is the leading run of digits and the rest is the unit, e.g. " 50 % "
            // gives 50 and "%". A sign or decimal point also ends the digits, so "-5px" and
            // "1.5em" both parse to 0.
            for (int i = 0; i < ustr.Length; ++i) {
                if (ustr[i] < '0' || ustr[i] > '9') {
                    unitStr = ustr.Substring(i).Trim();
                    ustr = ustr.Substring(0, i).Trim();
                    break;
                }
            }
            #endregion

            #region 解析长度
            length = 0;
            // Unparsable or empty digits leave length at 0; overflowing values also give 0.
            int.TryParse(ustr, out length);
            // Units other than "%" (em, pt and so on) are treated as pixels.
            if (unitStr == "%") {
                unit = CssLengthUnit.Percent;
            }
            #endregion

            return length;
        }

        /// <summary>
        /// 解析尺寸
        /// <code>
        /// int length = Parse("100px");
        /// </code>
        /// </summary>
        /// <param name="str">长度字符串</param>
        /// <returns>长度数字</returns>
        public static int Parse(string str) {
            CssLengthUnit unit;
            return Parse(str, out unit);
        }

        /// <summary>
        /// 整理CssProperties.Width或CssProperties.Height为[长度数字][单位]格式
        /// <code>
        /// int length;
        /// string str = Normalize("100", out length); //"100px"
        /// </code>
        /// </summary>
        /// <param name="str">长度字符串</param>
        /// <param name="length">输出长度数字</param>
        public static string Normalize(string str, out int length) {
            // Round-trips the value through Parse, so "100" becomes "100px" and "abc" becomes
            // "0px".
            CssLengthUnit unit;
            length = Parse(str, out unit);
            return ToString(length, unit);
        }

        /// <summary>
        /// 转换为字符串
        /// <code>
        /// string length = ToString(100, CssLengthUnit.Percent); //"100%"
        /// </code>
        /// </summary>
        /// <param name="value">长度按数字</param>
        /// <param name="unit">单位</param>
        public static string ToString(int value, CssLengthUnit unit) {
            return value.ToString() + UnitToString(unit);
        }

        /// <summary>
        /// 返回单位的字符串
        /// </summary>
        /// <param name="unit">单位</param>
        public static string UnitToString(CssLengthUnit unit) {
            if (unit == CssLengthUnit.Percent) {
                return "%";
            }

            //默认是px
            return "px";
        }
    }
}
