/*
 * A ScriptTagException subclass that carries a fixed message about ending the parent loop.
 */
namespace Galbenia.Web.Script
{
    public class BreakException : ScriptTagException
    {
        public BreakException()
            : base("Break exception, terminating the parent loop")
        {
        }
    }
}
