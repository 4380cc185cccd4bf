/*
 * String helpers: empty checks, case-insensitive comparison, UTF-8 byte lengths and byte-bounded
 * prefixes, hex MD5 digests, replace with a chosen comparison, trimming of arrays, and a hash that
 * stays the same across processes for element ids.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Galbenia.Common
{
    /// <summary>
    /// 字符串工具
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// GetByteLength and SubstringByByte both use it, so they measure the same bytes.
        /// </summary>
        private static readonly Encoding byteEncoding = Encoding.UTF8;

        public static bool IsEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool EqualsIgnoreCase(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// UTF-8字节长度，null为0
        /// </summary>
        public static int GetByteLength(string value)
        {
            return value == null ? 0 : byteEncoding.GetByteCount(value);
        }

        /// <summary>
        /// 按字节截取不超过byteLength字节的前缀，不截断字符
        /// </summary>
        public static string SubstringByByte(string value, int byteLength)
        {
            int length = 0, count = 0;
            while (count < value.Length)
            {
                // A surrogate pair is measured as one unit, so the cut never splits it.
                int size = char.IsSurrogatePair(value, count) ? 2 : 1;
                int bytes = byteEncoding.GetByteCount(value.ToCharArray(count, size));
                // Stops at the first character that would go over the limit: "a中" with 3 bytes
                // gives "a", because 中 needs three more.
                if (length + bytes > byteLength)
                {
                    break;
                }
                length += bytes;
                count += size;
            }
            return value.Substring(0, count);
        }

        /// <summary>
        /// 32位小写十六进制MD5(UTF-8)
        /// </summary>
        public static string MD5(string value)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                // Null hashes as the empty string.
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(value ?? "")).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// 按指定比较方式替换全部匹配
        /// </summary>
        public static string Replace(string value, string oldValue, string newValue, StringComparison comparison)
        {
            // An empty oldValue would match at every index, so the value is returned unchanged.
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(oldValue))
            {
                return value;
            }
            var sb = new StringBuilder();
            int start = 0, index;
            while ((index = value.IndexOf(oldValue, start, comparison)) >= 0)
            {
                sb.Append(value, start, index - start).Append(newValue);
                // The search resumes after the match, so inserted text is never searched again:
                // replacing "a" with "aa" in "aa" gives "aaaa".
                start = index + oldValue.Length;
            }
            return sb.Append(value, start, value.Length - start).ToString();
        }

        /// <summary>
        /// 去掉每一项两端的空白
        /// </summary>
        public static string[] TrimAll(string[] values)
        {
            // Null items stay null.
            return values.Select(s => s == null ? null : s.Trim()).ToArray();
        }

        /// <summary>
        /// 与进程无关的稳定哈希(用作页面元素ID)，返回非负整数的字符串
        /// </summary>
        public static string GetHashCode(string value)
        {
            // FNV-1a over UTF-16 code units: XOR each char in, then multiply, with uint arithmetic
            // wrapping on overflow. Unlike string.GetHashCode, the result does not change between
            // processes.
            uint hash = 2166136261;
            foreach (char c in value ?? "")
            {
                hash = (hash ^ c) * 16777619;
            }
            // Clearing the top bit leaves 0 to 2147483647, so the text never has a minus sign.
            // Null and empty give the same value.
            return (hash & 0x7FFFFFFF).ToString();
        }
    }
}
