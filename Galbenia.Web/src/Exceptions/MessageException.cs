/*
 * Exception whose message passes through ToLang in both constructors before reaching the base; the
 * second form also carries a code.
 */
using Galbenia.Exceptions;
using Galbenia.Web.Localization;

namespace Galbenia.Web.Exceptions
{
   /// <summary>
   /// 消息异常
   /// </summary>
   public class MessageException : GalbeniaException
   {
      public MessageException(string message) : base(message.ToLang())
      {
      }

      public MessageException(string code, string message)
         : base(code, message.ToLang())
      {
      }
   }
}
