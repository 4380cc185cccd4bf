/*
 * Script exception whose fixed message is localized through ToLang on construction.
 */
using Galbenia.Web.Localization;
using Galbenia.Web.Script;

namespace Galbenia.Web.Exceptions
{
   public class AbortException : ScriptException
   {
      public AbortException() : base("终止调用堆栈".ToLang())
      {
      }
   }
}
