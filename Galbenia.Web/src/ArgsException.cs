/*
 * Exception whose message is localized through ToLang. The two-argument form appends a comma and
 * the localized argument-name text built from argsName. It appends nothing when argsName is null,
 * empty or whitespace.
 */
using Galbenia.Exceptions;
using Galbenia.Web.Localization;
using System.Linq;
using System.Text;

namespace Galbenia.Web
{
    public class ArgsException : GalbeniaException
    {
        public ArgsException(string message) : base(message.ToLang()) { }



        static string JoinMessage(string message, string argsName)
        {
            var sb = new StringBuilder();
            sb.Append(message.ToLang());
            if (!string.IsNullOrWhiteSpace(argsName))
            {
                sb.Append($",{"参数名称".ToLang(argsName)}");
            }
            return sb.ToString();
        }

        public ArgsException(string message, string argsName) : base(JoinMessage(message, argsName)) { }
    }
}
