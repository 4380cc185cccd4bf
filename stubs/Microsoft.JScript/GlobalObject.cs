// Replaces Microsoft.JScript's GlobalObject (Microsoft.JScript.dll, absent on Mono): escape/unescape with the
// ECMAScript semantics (B.2.1, B.2.2), the members Galbenia.Web calls.
using System.Text;

namespace Microsoft.JScript {
    public class GlobalObject {
        private const string unescaped = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789@*_+-./";

        public static string escape(object @string) {
            string s = System.Convert.ToString(@string);
            StringBuilder sb = new StringBuilder(s.Length);
            foreach (char c in s) {
                if (unescaped.IndexOf(c) >= 0) sb.Append(c);
                else if (c < 256) sb.Append('%').Append(((int)c).ToString("X2"));
                else sb.Append("%u").Append(((int)c).ToString("X4"));
            }
            return sb.ToString();
        }

        public static string unescape(object @string) {
            string s = System.Convert.ToString(@string);
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++) {
                char c = s[i];
                if (c == '%') {
                    if (i + 6 <= s.Length && s[i + 1] == 'u' && IsHex(s, i + 2, 4)) {
                        sb.Append((char)System.Convert.ToInt32(s.Substring(i + 2, 4), 16));
                        i += 5;
                        continue;
                    }
                    if (i + 3 <= s.Length && IsHex(s, i + 1, 2)) {
                        sb.Append((char)System.Convert.ToInt32(s.Substring(i + 1, 2), 16));
                        i += 2;
                        continue;
                    }
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        private static bool IsHex(string s, int start, int count) {
            for (int i = start; i < start + count; i++) {
                if (!System.Uri.IsHexDigit(s[i])) return false;
            }
            return true;
        }
    }
}
