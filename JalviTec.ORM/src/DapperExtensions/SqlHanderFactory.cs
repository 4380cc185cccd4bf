/*
 * Builds a regex for one parameter name. By position it matches ?name?; otherwise it matches ?, @,
 * : or $ then the name, not followed by a word character. Either form allows an optional "
 * unknown" suffix.
 */
using System.Text.RegularExpressions;

namespace JalviTec.ORM.DapperExtensions
{
    public static class SqlHanderFactory
    {
        private static string GetInListRegex(string name, bool byPosition)
        {
            return byPosition
                       ? @"(\?)" + Regex.Escape(name) + @"\?(?!\w)(\s+(?i)unknown(?-i))?"
                       : @"([?@:$]" + Regex.Escape(name) + @")(?!\w)(\s+(?i)unknown(?-i))?";
        }
    }
}
