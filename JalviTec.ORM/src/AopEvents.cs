/*
 * Holds four settable callbacks for the start, completion, end and failure of a database command;
 * each stays null until assigned.
 */
using SqlSugar;
using System;
using System.Data;

namespace JalviTec.ORM
{
    public class AopEvents
    {
        public Action<string, CommandType?> OnStarting { get; set; }

        public Action<object, string> OnCompleted { get; set; }

        public Action<string, object> OnEnd { get; set; }

        public Action<ORMContextException> OnError { get; set; }
    }
}
