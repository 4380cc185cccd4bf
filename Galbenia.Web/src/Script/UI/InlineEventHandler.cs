/*
 * Turns inline event script written as "#{ ... }" into a JavaScript function expression with a
 * single sender parameter. Parse trims the text and checks the wrapper. A nested parser then
 * rewrites each word token: names after a dot become getter calls, bare identifiers become fields
 * of form, and a form variable is declared when any of these is used. Text not starting with '#'
 * is left trimmed and Parse returns false.
 */
using System;
using System.Text.RegularExpressions;

namespace Galbenia.Web.Script.UI
{
    public static class InlineEventHandler
    {
        /// <summary>
        /// The script is trimmed in place even when false is returned.
        /// </summary>
        public static bool Parse(ref string script)
        {
            if (script == null)
            {
                throw new ArgumentNullException("script");
            }
            script = script.Trim();
            int length = script.Length;
            if (length >= 1 && script[0] == '#')
            {
                // A length of 3 or less is rejected, so "#{}" throws while "#{a}" passes.
                if (length <= 3 || script[1] != '{' || script[length - 1] != '}')
                {
                    throw new ArgumentException("内联事件脚本“" + script + "”语法错，请用“#{”开始、用“}”结束");
                }
                // Substring(2, length - 3) drops the leading "#{" and the trailing "}". For
                // example, "#{x.y}" yields "x.y".
                script = new InlineEventParser(script.Substring(2, length - 3).Trim()).Eval();
                return true;
            }
            return false;
        }

        private class InlineEventParser
        {
            private string script;
            private int length;
            /// <summary>
            /// Set during the regex replacement and read afterwards in Eval, so the replacement
            /// must finish first.
            /// </summary>
            private bool useForm;

            public InlineEventParser(string script)
            {
                this.script = script;
                length = script.Length;
            }

            public string Eval()
            {
                // Example: "a.b" becomes "form.a.get_b()". The final result is "function(sender)
                // {var form=sender.get_form(); form.a.get_b();}".
                string body = regex.Replace(script, new MatchEvaluator(DoMatchEval));
                if (body[body.Length - 1] != ';')
                {
                    body += ";";
                }
                if (useForm)
                {
                    body = "var form=sender.get_form(); " + body;
                }
                return Build(body);
            }

            private static string Build(string body)
            {
                return "function(sender) {" + body + "}";
            }

            private string DoMatchEval(Match match)
            {
                string value = match.Value;
                int index = match.Index;
                // Matches are located in the original script, so the neighbouring characters are
                // read from the unchanged field, not from the partly replaced result.
                char left = index > 0 ? script[index - 1] : '\0';
                int valueLen = value.Length;
                int righIndex = index + valueLen;
                char right = righIndex <= length - 1 ? script[righIndex] : '\0';
                if (GetIsInQuoted(index, valueLen))
                {
                    return value;
                }
                if (value == "form")
                {
                    useForm = true;
                    return value;
                }
                // Words followed by '(' are function calls and are kept, as are words preceded by
                // '$' or a quote.
                if (right == '(' || left == '$' || left == '\'' || left == '"')
                {
                    return value;
                }
                // A digit after a dot is kept, so in "1.5" the "5" stays a number; GetIsControlId
                // also rejects it because it starts with a digit.
                if (left == '.' && !char.IsDigit(value[0]))
                {
                    return "get_" + value + "()";
                }
                if (GetIsControlId(value))
                {
                    useForm = true;
                    return "form." + value;
                }
                return value;
            }

            private bool GetIsControlId(string s)
            {
                char c = s[0];
                // Only a word starting with a letter or an underscore counts as a control id.
                if (c != '_' && (c < 'a' || c > 'z') && (c < 'A' || c > 'Z'))
                {
                    return false;
                }
                // sender, true and false are kept as they are; every other such word becomes a
                // field of form.
                if (s == "sender" || s == "true" || s == "false")
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Returns true when any single quote appears anywhere before the token and any single
            /// quote appears anywhere after it. Quotes are not paired, and double quotes are not
            /// considered. In "'a' + b", "a" counts as quoted but "b" does not.
            /// </summary>
            private bool GetIsInQuoted(int index, int length)
            {
                bool hasLeft = false;
                for (int i = index - 1; i >= 0; i--)
                {
                    if (script[i] == '\'')
                    {
                        hasLeft = true;
                        break;
                    }
                }
                if (hasLeft)
                {
                    for (int i = index + length; i < script.Length; i++)
                    {
                        if (script[i] == '\'')
                        {
                            return true;
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// Each run of word characters (letters, digits, underscore) is one token that
            /// DoMatchEval examines.
            /// </summary>
            private static readonly Regex regex = new Regex(@"\w+", RegexOptions.Compiled);
        }
    }
}
