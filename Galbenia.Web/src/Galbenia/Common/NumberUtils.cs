/*
 * Converts numbers to Chinese uppercase numerals, either as money or as plain numbers.
 * GetUpperCase rounds the value and splits it into an integer part and a fraction string. It
 * passes the integer to IntegerToUpper and spells the fraction itself, as 角 and 分 for money or
 * digit by digit after 点. IntegerToUpper walks the digits from the left. It adds a place unit
 * within each four-digit group, and a group word after each group that holds a nonzero digit.
 */
using System;
using System.Text;

namespace Galbenia.Common
{
    /// <summary>
    /// 数字大写形式
    /// </summary>
    public enum NumberUpperCaseKind
    {
        None = 0,

        /// <summary>
        /// 金额大写: 壹佰贰拾叁元肆角伍分
        /// </summary>
        Money = 1,

        /// <summary>
        /// 数字大写: 壹佰贰拾叁点肆伍
        /// </summary>
        Number = 2
    }

    /// <summary>
    /// 数字工具
    /// </summary>
    public static class NumberUtils
    {
        /// <summary>
        /// Indexed by digit value, so Digits[3] is 叁.
        /// </summary>
        private const string Digits = "零壹贰叁肆伍陆柒捌玖";
        /// <summary>
        /// Place unit inside a four-digit group, indexed by position % 4.
        /// </summary>
        private static readonly string[] units = { "", "拾", "佰", "仟" };
        /// <summary>
        /// Group word, indexed by position / 4: 万 for 10^4, 亿 for 10^8 and 万亿 for 10^12.
        /// </summary>
        private static readonly string[] sections = { "", "万", "亿", "万亿" };

        /// <summary>
        /// Only double and float can be infinite or NaN here. Any other type, decimal included,
        /// gives false.
        /// </summary>
        public static bool IsInfinityOrNaN(object value)
        {
            if (value is double)
            {
                return double.IsInfinity((double)value) || double.IsNaN((double)value);
            }
            if (value is float)
            {
                return float.IsInfinity((float)value) || float.IsNaN((float)value);
            }
            return false;
        }

        /// <summary>
        /// 数字转中文大写，小数按decimalDigits位四舍五入；空值或非数字原样返回
        /// </summary>
        public static object GetUpperCase(object value, int decimalDigits, NumberUpperCaseKind kind)
        {
            decimal number;
            // Null, DBNull, kind None, and any value whose text does not parse as decimal under
            // the current culture are returned unchanged. That is why the result type is object.
            if (value == null || value == DBNull.Value || kind == NumberUpperCaseKind.None || !decimal.TryParse(Convert.ToString(value), out number))
            {
                return value;
            }
            if (kind == NumberUpperCaseKind.Money)
            {
                // Money has only 角 and 分, so at most two decimals are kept.
                decimalDigits = Math.Min(decimalDigits, 2);
            }
            // A negative decimalDigits counts as 0. Halves round away from zero: 1.005 with 2
            // digits gives 1.01.
            number = Math.Round(number, Math.Max(0, decimalDigits), MidpointRounding.AwayFromZero);
            var sb = new StringBuilder(number < 0 ? "负" : "");
            number = Math.Abs(number);
            decimal integer = decimal.Truncate(number);
            // Formats the fraction with exactly decimalDigits places, then drops the leading 0 and
            // point. 0.45 becomes "0.45", then ".45", then "45". With 0 digits, "0" becomes "", so
            // there are no fraction digits.
            string fraction = (number - integer).ToString("F" + Math.Max(0, decimalDigits), System.Globalization.CultureInfo.InvariantCulture).Substring(1).TrimStart('.');
            if (kind == NumberUpperCaseKind.Money)
            {
                // jiao and fen are the first two fraction digits, or 0 when a digit is missing.
                int jiao = fraction.Length > 0 ? fraction[0] - '0' : 0, fen = fraction.Length > 1 ? fraction[1] - '0' : 0;
                // The 元 part is written when there is an integer part or no fraction at all. So
                // 0.45 gives 肆角伍分, and 0 gives 零元整.
                if (integer > 0 || jiao + fen == 0)
                {
                    sb.Append(IntegerToUpper(integer)).Append("元");
                }
                // A zero 角 between 元 and 分 is written as 零: 12.05 gives 壹拾贰元零伍分.
                sb.Append(jiao > 0 ? Digits[jiao] + "角" : (fen > 0 && integer > 0 ? "零" : ""));
                // 整 closes the amount only when both 角 and 分 are zero. For 12.30 the text ends at
                // 叁角.
                sb.Append(fen > 0 ? Digits[fen] + "分" : (jiao + fen == 0 ? "整" : ""));
            }
            else
            {
                sb.Append(IntegerToUpper(integer));
                // Trailing zeros are dropped, so 12.50 reads 壹拾贰点伍 and 12.00 has no 点 part.
                fraction = fraction.TrimEnd('0');
                if (fraction.Length > 0)
                {
                    sb.Append("点");
                    foreach (char c in fraction)
                    {
                        // Fraction digits are spelled one by one, without place units.
                        sb.Append(Digits[c - '0']);
                    }
                }
            }
            return sb.ToString();
        }

        private static string IntegerToUpper(decimal integer)
        {
            if (integer == 0)
            {
                return "零";
            }
            string text = integer.ToString("0");
            var sb = new StringBuilder();
            bool pendingZero = false;
            for (int i = 0; i < text.Length; i++)
            {
                // The power of ten of this digit: in 10305 the leading 1 has position 4.
                int position = text.Length - 1 - i;
                int digit = text[i] - '0';
                // Zeros are held back, and a single 零 is written before the next nonzero digit.
                // Runs of zeros therefore collapse: 10305 gives 壹万零叁佰零伍.
                if (digit == 0)
                {
                    pendingZero = true;
                }
                else
                {
                    if (pendingZero && sb.Length > 0)
                    {
                        sb.Append('零');
                    }
                    pendingZero = false;
                    sb.Append(Digits[digit]).Append(units[position % 4]);
                }
                // After the last digit of a group, the group word is added if that group has a
                // nonzero digit. The substring takes up to four digits ending at i. For 100000000
                // the leading 1 has position 8, so 亿 follows it, and the all-zero 万 group adds
                // nothing.
                if (position % 4 == 0 && position > 0 && text.Substring(Math.Max(0, i - 3), Math.Min(4, i + 1)).Trim('0').Length > 0)
                {
                    sb.Append(sections[position / 4]);
                }
            }
            return sb.ToString();
        }
    }
}
