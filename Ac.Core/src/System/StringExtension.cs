/*
 * String helpers: null and blank checks, truncation to a length, incrementing a trailing number,
 * and SQL formatting through SQLFormatter.
 */
using Ac.Core;
using System.Numerics;
using System.Text.RegularExpressions;

namespace System
{
    public static class StringExtension
    {
        /// <summary>
        /// 是否为null或Empty
        /// </summary>
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// 字符串截取
        /// </summary>
        public static string Interception(this string value, int length)
        {
            if (IsNullOrEmpty(value) == false)
            {
                // A string no longer than length comes back unchanged.
                if (value.Length < length) { return value; }
                return value.Substring(0, length);
            }
            return value;
        }

        public static string EndAddOne(this string value)
        {

            if (string.IsNullOrEmpty(value)) return string.Empty;

            // Only the run of digits at the very end is used; text without trailing digits gives
            // an empty string.
            var uid = System.Text.RegularExpressions.Regex.Match(value, @"\d+$").Value;
            if (uid == "")
            {
                return string.Empty;
            }
            BigInteger i = 0;

            // BigInteger lets a digit run of any length be incremented without overflow.
            i = BigInteger.Parse(uid) + 1;
            var allLen = value.Length;
            var numLen = uid.Length;
            var newLen = i.ToString().Length;
            int nextPos;
            // If the number keeps its width or shrinks, the new digits overwrite the end and
            // earlier zeros stay; e.g. "A009" becomes "A010" and "A0999" becomes "A1000".
            if (numLen >= newLen) nextPos = allLen - newLen;
            else
            {
                // When the number gains a digit the whole digit run is replaced; e.g. "A99"
                // becomes "A100".
                if (!uid.StartsWith("0"))
                {
                    nextPos = allLen - numLen;
                }
                else
                {
                    nextPos = allLen - newLen - 1;
                }

            }
            return value.Substring(0, nextPos) + i.ToString();
        }

        /// <summary>
        /// 格式化Sql语句
        /// </summary>
        public static string FormatSql(this string sql)
        {
            // Null or blank input gives an empty string before any SQLFormatter is built.
            if (string.IsNullOrWhiteSpace(sql)) return string.Empty;

            return new SQLFormatter(sql).Format();
        }
    }
}
