/*
 * Rebuilds a SQL string from regex tokens, dropping the original whitespace and line breaks. A
 * stack of open parentheses decides indentation, and a select-list flag decides where commas
 * break. A line comment is followed by a forced line break, so the next token never lands inside
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Ac.Core
{
    /// <summary>
    /// Sql格式化: keywords in upper case, each clause on its own line, AND/OR and the items of a select list
    /// on indented lines, and each parenthesised subquery indented one level further. Literals, bracketed
    /// names and comments are kept as they are.
    /// </summary>
    public class SQLFormatter
    {
        /// <summary>
        /// FirstOrDefault takes the first match, so "UNION ALL" must stay before "UNION", or UNION
        /// ALL would print as UNION followed by a separate ALL word.
        /// </summary>
        private static readonly string[] clauses =
        {
            "UNION ALL", "GROUP BY", "ORDER BY", "INSERT INTO", "DELETE FROM", "LEFT OUTER JOIN", "RIGHT OUTER JOIN",
            "LEFT JOIN", "RIGHT JOIN", "INNER JOIN", "FULL JOIN", "CROSS JOIN", "SELECT", "FROM", "WHERE", "HAVING",
            "VALUES", "UPDATE", "SET", "UNION", "JOIN"
        };
        /// <summary>
        /// These words are upper-cased on output. A word from this set in front of "(" is not
        /// treated as a function name, so "IN (" keeps its space.
        /// </summary>
        private static readonly HashSet<string> keywords = new HashSet<string>
        {
            "AND", "OR", "NOT", "IN", "IS", "NULL", "LIKE", "AS", "ON", "DISTINCT", "TOP", "CASE", "WHEN", "THEN",
            "ELSE", "END", "ASC", "DESC", "BETWEEN", "EXISTS", "WITH", "NOLOCK"
        };
        private readonly string sql;

        public SQLFormatter(string sql)
        {
            this.sql = sql;
        }

        public string Format()
        {
            // Tokens, in match order: a line comment, a quoted literal with doubled quotes, a
            // bracketed name, a two-character operator, a word (which may hold @, # and dots, so
            // dbo.T.col is one token), or any other single character. For example, "a.b>=1" gives
            // "a.b", ">=" and "1".
            var tokens = Regex.Matches(sql, @"--[^\r\n]*|'(?:[^']|'')*'|\[[^\]]*\]|<>|<=|>=|!=|[@#\w.]+|\S")
                .Cast<Match>().Select(m => m.Value).ToList();
            var result = new StringBuilder();
            // One entry per open parenthesis: true when it opens a subquery.
            var parentheses = new Stack<bool>();
            int indent = 0;
            bool inSelectList = false;
            for (int i = 0; i < tokens.Count; i++)
            {
                string token = tokens[i], upper = token.ToUpper();
                // Joins the next n tokens with single spaces before comparing, so "group   by" is
                // matched and printed as "GROUP BY".
                string clause = clauses.FirstOrDefault(c => c == string.Join(" ", tokens.Skip(i).Take(c.Split(' ').Length)).ToUpper());
                if (clause != null)
                {
                    NewLine(result, indent).Append(clause);
                    i += clause.Split(' ').Length - 1;
                    // The flag stays set until the next clause keyword, so every top-level comma
                    // after SELECT breaks the line.
                    inSelectList = clause == "SELECT";
                }
                else if (upper == "AND" || upper == "OR")
                    NewLine(result, indent + 1).Append(upper);
                else if (token == "(")
                {
                    bool subquery = i + 1 < tokens.Count && tokens[i + 1].ToUpper() == "SELECT";
                    parentheses.Push(subquery);
                    // A function call keeps its parenthesis on its name: COUNT(*).
                    if (i > 0 && Regex.IsMatch(tokens[i - 1], @"^\w+$") && !keywords.Contains(tokens[i - 1].ToUpper()) && !clauses.Contains(tokens[i - 1].ToUpper()))
                        result.Append(token);
                    else
                        Append(result, token);
                    // The indent rises after "(" is written, so the SELECT that follows opens a
                    // deeper line. "WHERE x IN (SELECT y FROM t)" gives "WHERE x IN (", then "
                    // SELECT y", then "    FROM t", then ")".
                    if (subquery) indent++;
                }
                else if (token == ")")
                {
                    // A ")" with an empty stack is written as it stands. A subquery's ")" goes
                    // back one level on a line of its own.
                    if (parentheses.Count > 0 && parentheses.Pop())
                        NewLine(result, --indent);
                    result.Append(token);
                }
                else if (token == ",")
                {
                    result.Append(token);
                    // Any enclosing non-subquery parenthesis keeps commas inline, so COUNT(a, b)
                    // stays on one line even inside a select list.
                    if (inSelectList && !parentheses.Contains(false))
                        NewLine(result, indent + 1);
                }
                else if (token.StartsWith("--"))
                    NewLine(Append(result, token), indent);
                else
                    Append(result, keywords.Contains(upper) ? upper : token);
            }
            // Trim removes the newline left after a final comment.
            return result.ToString().Trim();
        }

        private static StringBuilder Append(StringBuilder result, string token)
        {
            // No space is added at the start of the output, after whitespace or indentation, after
            // "(", or before a lone ".".
            if (result.Length > 0 && !char.IsWhiteSpace(result[result.Length - 1]) && result[result.Length - 1] != '(' && token != ".")
                result.Append(' ');
            return result.Append(token);
        }

        /// <summary>
        /// Trailing spaces are stripped first, so lines never end in blanks. No newline is written
        /// while the output is empty. Each level of indent is four spaces.
        /// </summary>
        private static StringBuilder NewLine(StringBuilder result, int indent)
        {
            while (result.Length > 0 && result[result.Length - 1] == ' ') result.Length--;
            if (result.Length > 0) result.AppendLine();
            return result.Append(new string(' ', indent * 4));
        }
    }
}
