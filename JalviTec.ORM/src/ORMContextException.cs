/*
 * Carries the SQL text and parameter object of a failed database operation alongside its message.
 * Each constructor sets only the parts it is given. The one taking an Exception also copies the
 * stack trace, target site and source into public fields declared on this class.
 */
using System;
using System.Reflection;

namespace JalviTec.ORM
{
    public class ORMContextException : ORMException
    {
        public Exception InnerException;

        public string StackTrace;

        public MethodBase TargetSite;

        public string Source;

        /// <summary>
        /// 错误SQL
        /// </summary>
        public string Sql { get; set; }

        /// <summary>
        /// 参数
        /// </summary>
        public object Parametres { get; set; }

        public ORMContextException(string message) : base(message) { }

        public ORMContextException(IORMContext context, string message, string sql) : base(message)
        {
            this.Sql = sql;
        }

        public ORMContextException(IORMContext context, string message, string sql, object pars) : base(message)
        {
            this.Sql = sql;
            this.Parametres = pars;
        }

        /// <summary>
        /// ex.Message is read in the base call, so a null ex throws NullReferenceException before
        /// any field is set.
        /// </summary>
        public ORMContextException(IORMContext context, Exception ex, string sql, object pars) : base(ex.Message)
        {
            this.Sql = sql;
            this.Parametres = pars;
            InnerException = ex;
            StackTrace = ex.StackTrace;
            TargetSite = ex.TargetSite;
            Source = ex.Source;
        }

        /// <summary>
        /// Sql stays null here; only the parameters are recorded.
        /// </summary>
        public ORMContextException(IORMContext context, string message, object pars) : base(message)
        {
            this.Parametres = pars;
        }
    }
}
