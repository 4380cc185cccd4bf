/*
 * Checks raw string field values, such as those read from an import, and reports failure as text
 * rather than by throwing: every method returns null when the value passes and otherwise a Chinese
 * message that starts with the column name. The Required variants treat empty or whitespace-only
 * input as a failure and then defer to the optional check of the same kind. The optional checks
 * (DateTime, Length, both Range overloads) let empty input pass, so one rule can be reused for
 * required and optional columns. The returned string suits CustomError.Check(string), which throws
 * only when the message is non-empty.
 */
using System;
using System.Linq;

namespace System
{
    /// <summary>
    /// 基础字段校验的扩展
    /// </summary>
    public static class BasicVerify
    {
        #region 必需验证

        /// <summary>
        /// 必需验证
        /// </summary>
        /// <param name="value"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public static string Required(string value, string columnName)
        {
            // A maxLength of 0 turns the length check off, so this overload only rejects empty or
            // whitespace-only values.
            return Required(value, columnName, 0);
        }

        /// <summary>
        /// 必需验证
        /// </summary>
        /// <param name="value"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public static string Required(string value, string columnName, int maxLength)
        {
            // Whitespace-only input counts as empty, so "   " fails here the same way null does.
            if (value.IsNullOrWhiteSpace())
            {
                return string.Format("{0}为空", columnName);
            }
            // Length counts UTF-16 characters. With maxLength 5, "abcdef" (6) fails, while "abcde"
            // passes; a maxLength of 0 or less disables the check.
            if (maxLength > 0 && value.Length > maxLength)
            {
                return string.Format("{0}长度超范围，最大长度为{1}", columnName, maxLength);
            }
            return null;
        }

        #endregion

        /// <summary>
        /// 必填的日期验证
        /// </summary>
        /// <param name="value"></param>
        /// <param name="columnName"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public static string RequiredDateTime(string value, string columnName, string format = "yyyy-MM-dd")
        {
            // The emptiness check comes first because DateTime below lets empty values through.
            if (value.IsNullOrWhiteSpace())
            {
                return string.Format("{0}为空", columnName);
            }
            return DateTime(value, columnName, format);
        }

        /// <summary>
        /// 日期验证
        /// </summary>
        /// <param name="value"></param>
        /// <param name="columnName"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public static string DateTime(string value, string columnName, string format = "yyyy-MM-dd")
        {
            // Empty input passes here; RequiredDateTime supplies the "required" rule.
            if (value.IsNullOrWhiteSpace())
            {
                return null;
            }
            DateTime date;
            // TryParse uses the current culture and accepts any date text it recognises, so format
            // only appears in the message; for example "2021/8/31" passes even when format is
            // "yyyy-MM-dd".
            if (System.DateTime.TryParse(value, out date))
            {
                return null;
            }
            return string.Format("{0}格式必须为{1}且正确的日期", columnName, format);
        }

        /// <summary>
        /// 长度验证
        /// </summary>
        /// <param name="value"></param>
        /// <param name="columnName"></param>
        /// <param name="maxLength"></param>
        /// <returns></returns>
        public static string Length(string value, string columnName, int maxLength)
        {
            // Empty input passes, and a maxLength of 0 or less accepts any length.
            if (value.IsNullOrWhiteSpace())
            {
                return null;
            }
            if (maxLength > 0 && value.Length > maxLength)
            {
                return string.Format("{0}长度超范围，最大长度为{1}", columnName, maxLength);
            }
            return null;
        }

        /// <summary>
        /// 范围的字符长度验证
        /// </summary>
        /// <param name="value"></param>
        /// <param name="columnName"></param>
        /// <param name="rangeValue"></param>
        /// <returns></returns>
        public static string Range(string value, string columnName, string[] rangeValue)
        {
            // Enumerable.Contains uses default string equality, which is exact and case-sensitive.
            // Unlike the other optional checks, an empty or null value is not let through here
            // unless the array itself holds it.
            if (rangeValue.Contains(value))
            {
                return null;
            }
            // For rangeValue {"A","B"} and column "Type" the message reads
            // "Type只能为【A、B】2个选项的其中一个".
            return string.Format("{0}只能为【{1}】{2}个选项的其中一个", columnName, string.Join("、", rangeValue), rangeValue.Length);
        }

        /// <summary>
        /// 范围的字符长度验证含必填
        /// </summary>
        /// <param name="value"></param>
        /// <param name="columnName"></param>
        /// <param name="rangeValue"></param>
        /// <returns></returns>
        public static string RequiredRange(string value, string columnName, string[] rangeValue)
        {
            // Handles empty input before Range, which would otherwise report the generic "only
            // these options" message.
            if (value.IsNullOrWhiteSpace())
            {
                return string.Format("{0}为空", columnName);
            }
            return Range(value, columnName, rangeValue);
        }

        /// <summary>
        /// 范围验证
        /// </summary>
        /// <param name="value"></param>
        /// <param name="columnName"></param>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        /// <param name="maxDecimalLength"></param>
        /// <returns></returns>
        public static string Range(string value, string columnName, decimal minValue, decimal maxValue, int maxDecimalLength = 0)
        {
            // Empty input passes; the number checks below apply only when text is present.
            if (value.IsNullOrWhiteSpace())
            {
                return null;
            }
            decimal dec;
            dec = 0M;
            // Non-numeric text fails before any range or decimal check is made.
            if (!decimal.TryParse(value, out dec))
            {
                return string.Format("{0}不是数字类型", columnName);
            }
            // Both bounds are inclusive: with min 0 and max 100, "100" passes and "100.5" fails
            // here.
            if (dec < minValue || dec > maxValue)
            {
                return string.Format("{0}范围为{1}-{2}", columnName, minValue, maxValue);
            }

            // Decimal places are counted from the text itself, so the count follows the digits as
            // typed rather than the parsed value's scale.
            var split = value.Split('.');

            // With maxDecimalLength 0 any dot is rejected, so "5.0" fails even though its value is
            // whole.
            if (maxDecimalLength == 0 && split.Length > 1)
            {
                return string.Format("{0}不能录入小数", columnName);
            }
            // With maxDecimalLength 2, "3.10" passes and "3.145" fails because "145" has 3 digits;
            // a negative maxDecimalLength skips both decimal checks.
            if (maxDecimalLength > 0 && split.Length == 2 && split[1].Length > maxDecimalLength)
            {
                return string.Format("{0}最多支持{1}位小数", columnName, maxDecimalLength);
            }
            return null;
        }
    }
}
