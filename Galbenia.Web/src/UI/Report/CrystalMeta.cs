/*
 * Defines the value formatters for report columns: an abstract DataFormatter base that implements
 * IDataFormatter, plus concrete formatters for fixed replacement text, dates, upper-case numbers,
 * plain numbers and drop-down lookups. Each one turns a raw field value into display output
 * through Format and names its kind through FormatType. It may also supply a format string through
 * GetCustomFormat, which returns null unless overridden. The date, number and drop-down formatters
 * share GetIsEmpty, so null, DBNull and empty strings become an empty string before any conversion
 * runs.
 */
using System;
using Galbenia.Data.Mapping;
using Galbenia.Web.Common;
using Galbenia.Web.Script;
using Galbenia.Common;

namespace Galbenia.Web.UI.Report {
    #region 数据类型格式转换器

    /// <summary>
    /// 数据类型格式转换器
    /// </summary>
    abstract class DataFormatter : IDataFormatter
    {
        /// <see cref="IDataFormatter.Format(object)"/>
        public abstract object Format(object value);

        /// <see cref="IDataFormatter.FormatType()"/>
        public abstract string FormatType();

        /// <see cref="IDataFormatter.GetCustomFormat(object)"/>
        public virtual string GetCustomFormat(object value) {
            // This default fits formatters whose Format output already has its final look; only
            // NumberFormatter overrides it here.
            return null;
        }

        /// <summary>
        /// 计算输入值是否是空值
        /// </summary>
        /// <param name="value">输入值</param>
        /// <returns>是否是空值</returns>
        internal static bool GetIsEmpty(object value) {
            // DBNull is tested alongside null so that empty database fields count as empty.
            if (value == null || value == DBNull.Value) {
                return true;
            }
            if (value.GetType() == typeof(String) && string.IsNullOrEmpty(value as string)) {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 替换文本格式转换器
    /// </summary>
    class ReplaceTextFormatter : DataFormatter
    {
        private string replaceText;

        public ReplaceTextFormatter(string replaceText)
        {
            this.replaceText = replaceText;
        }

        /// <summary>
        /// The input is ignored, so null and empty values also yield the replacement text.
        /// </summary>
        public override object Format(object value) {
            return replaceText;
        }

        public override string FormatType() {
            return "ReplaceText";
        }
    }

    /// <summary>
    /// 日期时间类型格式转换器
    /// </summary>
    class DateTimeFormatter : DataFormatter
    {
        private bool isDate;

        /// <param name="isDate">如果为日期类型，这个参数标记为true</param>
        public DateTimeFormatter(bool isDate)
        {
            this.isDate = isDate;
        }

        public override object Format(object value) {
            if (GetIsEmpty(value)) { return string.Empty; }
            // Strings are returned unchanged and are not re-parsed. Other types go through
            // Convert.ToDateTime, which throws on values it cannot convert.
            if (value.GetType() == typeof(String)) {
                return value;
            }
            DateTime date = Convert.ToDateTime(value);
            // With isDate true only year, month and day are printed; otherwise hours, minutes and
            // seconds follow in 24-hour form.
            return date.ToString(isDate ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss");
        }

        public override string FormatType() {
            return "DateTime";
        }
    }

    /// <summary>
    /// 数字大写形式格式转换器
    /// </summary>
    class NumberUpperCaseFormatter : DataFormatter
    {
        private int decimalDigits;
        private NumberUpperCaseKind upperCaseKind;

        public NumberUpperCaseFormatter(int decimalDigits, NumberUpperCaseKind upperCaseKind)
        {
            this.decimalDigits = decimalDigits;
            this.upperCaseKind = upperCaseKind;
        }

        public override object Format(object value) {
            return NumberUtils.GetUpperCase(value, decimalDigits, upperCaseKind);
        }

        public override string FormatType() {
            return "NumberUpper";
        }
    }


    /// <summary>
    /// 数字类型格式转换器
    /// </summary>
    class NumberFormatter : DataFormatter
    {
        private int decimalDigits;
        private int decimalScale;
        private bool displayThousandSeperator;
        private bool isPercent;

        public NumberFormatter(int decimalDigits, int decimalScale, bool displayThousandSeperator, bool isPercent)
        {
            this.decimalDigits = decimalDigits;
            this.decimalScale = decimalScale;
            this.displayThousandSeperator = displayThousandSeperator;
            this.isPercent = isPercent;
        }

        /// <summary>
        /// Returns an empty string for empty input and null for text that does not parse as a
        /// decimal. Otherwise it returns a decimal, rounded to the configured digits and divided by
        /// 100 when isPercent is set; the display pattern comes from GetCustomFormat.
        /// </summary>
        public override object Format(object value) {
            if (GetIsEmpty(value)) {
                return string.Empty;
            }
            if (value == null) {
                return null;
            }
            //数据库有可能存储不合法的number值
            decimal d;
            // Parsing goes through ToString, so both numeric types and numeric text are accepted.
            if (!decimal.TryParse(value.ToString(), out d)) {
                return null;
            }
            // Rounding prints the value with a fixed pattern and parses it back. With
            // decimalDigits 2 the pattern is "0.00", so 3.14159 becomes "3.14" and then 3.14m.
            // With decimalDigits 0 and decimalScale 3 the pattern is "0.###", which keeps up to
            // three digits, so 2.5 stays 2.5. When both are 0 the value is not rounded.
            if (d != 0) {
                string format = null;
                if (decimalDigits > 0) {
                    format = "0." + new string('0', decimalDigits);
                } else if (decimalScale > 0) {
                    format = "0." + new string('#', decimalScale);
                }
                //按照指定格式四舍五入小数点
                if (format != null) {
                    d = decimal.Parse(d.ToString(format));
                }
            }
            if (isPercent) {
                // A percentage is scaled down, so 12.5 becomes 0.125; a trailing % in the format
                // string multiplies it back to show 12.5%.
                d /= 100m;
            }
            return d;
        }

        public override string FormatType() {
            return "Number";
        }

        /// <summary>
        /// Builds a numeric format string for the value; unparseable input gives null. Zero always
        /// gets "0". A nonzero value with decimalDigits 2 and thousand separators gets "0,0.00".
        /// decimalScale is applied only when the value has a nonzero fractional digit; otherwise
        /// the format stays null. With isPercent, a null format becomes "#" and "%" is appended, so
        /// zero gets "0%".
        /// </summary>
        public override string GetCustomFormat(object value) {
            if (value == null) {
                return null;
            }
            decimal d;
            if (!decimal.TryParse(value.ToString(), out d)) {
                return null;
            }
            string format = null;
            if (d != 0) {
                string formatPrefix = displayThousandSeperator ? "0,0." : "0.";
                if (decimalDigits > 0) {
                    format = formatPrefix + new string('0', decimalDigits);
                } else if (decimalScale > 0 && HasDecimal(d)) {
                    format = formatPrefix + new string('#', decimalScale);
                }
            } else {
                format = "0";
            }
            if (isPercent) {
                if (format == null) {
                    format = "#";
                }
                format += "%";
            }
            return format;
        }

        /// <summary>
        /// Checks the printed decimal for any nonzero digit after the point. With isPercent the
        /// value is first multiplied by 100: 0.125m becomes 12.500m, whose '5' gives true, while
        /// 0.12m becomes 12.00m, which gives false because only zeros follow the point.
        /// </summary>
        private bool HasDecimal(decimal d) {
            if (isPercent) {
                d *= 100m;
            }
            string s = d.ToString();
            int i = s.IndexOf('.');
            int len = s.Length;
            if (i < 0 || i == len - 1) {
                return false;
            }
            for (int j = i + 1; j < len; j++) {
                if (s[j] != '0') {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// 下拉列表类型格式转换器
    /// </summary>
    class DropDownFormatter : DataFormatter
    {
        private IHashObject itemData;
        public DropDownFormatter(IHashObject itemData) {
            this.itemData = itemData;
        }

        /// <summary>
        /// The value's string form is the lookup key. Unknown keys and a null item map both give an
        /// empty string, and a stored item that is not a string makes the cast throw.
        /// </summary>
        public override object Format(object value) {
            if (GetIsEmpty(value)) {
                return string.Empty;
            }
            string key = value.ToString();
            if (itemData == null || !itemData.ContainsKey(key)) {
                return string.Empty;
            }
            return (string)itemData[key];
        }

        public override string FormatType() {
            return "DropDown";
        }
    }
    #endregion
}
