using System;
using System.Collections.Generic;
using Galbenia.Web.Script;

namespace Galbenia.Web.Common
{
    /// <summary>
    /// MySQL连接信息
    /// </summary>
    internal sealed class MysqlConnectionInfo
    {
        /// <summary>
        /// 访问时间
        /// </summary>
        public DateTime AccessTime;

        /// <summary>
        /// SQL语句
        /// </summary>
        public string CommandText;

        /// <summary>
        /// SQL参数
        /// </summary>
        public string ParamsText;
    }

    /// <summary>
    /// 日志对象
    /// </summary>
    public class LogItem
    {
        /// <summary>
        /// 日志数据
        /// </summary>
        public HashObject Data;
        /// <summary>
        /// 完成时间
        /// </summary>
        public DateTime DateTime;
        /// <summary>
        /// Timer Value.WEB/Client/SQL for milliseconds
        /// </summary>
        public long ElapsedMilliseconds;
        /// <summary>
        /// 域名(Host Name)
        /// </summary>
        public string Domain;
        /// <summary>
        /// URL for Requesting.WEB/Client/SQL for [Command Name]
        /// </summary>
        public string Url;
        /// <summary>
        /// 提交参数,WEB/Client/SQL for [Args]
        /// </summary>
        public string Params;
        /// <summary>
        /// 完整参数
        /// </summary>
        public string QueryString;
        /// <summary>
        /// 客户端IP
        /// </summary>
        public string IPAddress;
        /// <summary>
        /// 业务处理用时（毫秒）
        /// </summary>
        public long BusinessElapsedMilliseconds;
        /// <summary>
        /// DB Connection
        /// </summary>
        public string ConnectionString;
        /// <summary>
        /// 请求类型,1=表单请求,0=Client Request;
        /// </summary>
        public int? RequestType;
        /// <summary>
        /// 请求编号;
        /// </summary>
        public string RequestId;
        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserId;
    }

    /// <summary>
    /// 网站日志
    /// </summary>
    public class WebLogItem : LogItem
    {

        /// <summary>
        /// Whether error
        /// </summary>
        public bool IsError;
        /// <summary>
        /// 引用地址
        /// </summary>
        public string Referrer;
        /// <summary>
        ///  请求IP所对应的域名,(Remote Host)
        /// </summary>
        public string HostName;
        /// <summary>
        ///  浏览器(User Agent) 
        /// </summary>
        public string Browser;
        /// <summary>
        ///  HTTP状态(Status)
        /// </summary>
        public int Status;
        /// <summary>
        ///  响应时Content-Type,从响应HEAD中获取,(Content Type)
        /// </summary>
        public string ContentType;
        /// <summary>
        /// SessionId
        /// </summary>
        public string SessionId;
        /// <summary>
        /// 生成请求的进程ID
        /// </summary>
        public int ProcessId;
        /// <summary>
        /// 生成请求的线程ID
        /// </summary>
        public int ThreadId;
        /// <summary>
        /// 请求完成时间
        /// </summary>
        public DateTime EndDateTime;
        /// <summary>
        /// 读前期用时间(读请求需用时间)
        /// </summary>
        public int ReadNetworkElapsed;
        /// <summary>
        /// 表单的Guid,用以标识同一次用户请求
        /// </summary>
        public string FormGuid;
        /// <summary>
        /// 响应字节
        /// </summary>
        public long ResponseBytes;
        /// <summary>
        /// 请求字节
        /// </summary>
        public long RequestBytes;
        /// <summary>
        /// Web服务器编号,SERVER_ADDR + HTTP_HOST
        /// </summary>
        public string Server;
    }

    /// <summary>
    /// 客户端日志
    /// </summary>
    public class ClientLogItem : LogItem
    {
        /// <summary>
        /// 请求号
        /// </summary>
        public UInt64 RequestGuid { get; set; }
        /// <summary>
        /// 请求用时（毫秒）
        /// </summary>
        public long NetworkElapsed { get; set; }
        /// <summary>
        /// 客户端处理用时（毫秒）
        /// </summary>
        public long ClientElapsed { get; set; }
    }

    /// <summary>
    /// 数据库日志
    /// </summary>
    public class SqlLogItem : LogItem
    {
        /// <summary>
        /// 请求SQL语句
        /// </summary>
        public string Sql;
        /// <summary>
        /// 存储过程名
        /// </summary>
        public string ProcedureName;
        /// <summary>
        /// 连接数据库用时(毫秒)
        /// </summary>
        public long ConnectElapsedMilliseconds;
        /// <summary>
        /// 执行用时(毫秒)
        /// </summary>
        public long ExecuteElapsedMilliseconds;
        /// <summary>
        /// 提取用时(毫秒)
        /// </summary>
        public long FetchElapsedMilliseconds;
        /// <summary>
        /// 读取数据条目数
        /// </summary>
        public int RowCount;
        /// <summary>
        /// SQL请求错误消息
        /// </summary>
        public string Error;
        /// <summary>
        /// 调用栈
        /// </summary>
        public string Stack;
    }

    /// <summary>
    /// 执行计划日志
    /// </summary>
    class ExplainLogItem : LogItem
    {
        /// <summary>
        /// These fields mirror the columns of a MySQL EXPLAIN result row: select_type, table, type,
        /// possible_keys, key, key_len, ref, rows and Extra. Each item has a single TableName, so
        /// it carries one row of the plan, and a statement touching several tables yields several
        /// items.
        /// </summary>
        public string SelectType;
        public string TableName;
        /// <summary>
        /// This is the plan's access type for the table (ALL means a full scan). It is not a log
        /// level, unlike GalbeniaLogItem.Type.
        /// </summary>
        public string Type;
        public string PossibleKeys;
        /// <summary>
        /// Key is the index actually chosen. PossibleKeys lists the candidates the optimizer
        /// considered.
        /// </summary>
        public string Key;
        /// <summary>
        /// KeyLen is kept as text like every other plan column here, so it must be parsed before
        /// any arithmetic.
        /// </summary>
        public string KeyLen;
        public string Ref;
        /// <summary>
        /// Rows is the estimated row count, kept as a string. Compare it numerically, because as
        /// text "1200" sorts before "300".
        /// </summary>
        public string Rows;
        public string Extra;
        /// <summary>
        /// This is the statement text the plan was produced for. It is kept apart from the
        /// inherited Url and Params fields.
        /// </summary>
        public string SqlString;
    }

    //Carpa框架日志
    class GalbeniaLogItem : LogItem
    {
        /// <summary>
        /// 类型:debug,info,warn,error,fatal
        /// </summary>
        public string Type;
        /// <summary>
        /// 内容
        /// </summary>
        public string Content;
        /// <summary>
        /// 错误堆栈
        /// </summary>
        public string Exception;
        /// <summary>
        /// Will return true if the current Logger is enabled for the DEBUG Level.
        /// </summary>
        public bool IsDebugEnabled;
        /// <summary>
        /// Will return true if the current Logger is enabled for the INFO Level.
        /// </summary>
        public bool IsInfoEnabled;
        /// <summary>
        /// Will return true if the current Logger is enabled for the WARN Level.
        /// </summary>
        public bool IsWarnEnabled;
        /// <summary>
        /// Will return true if the current Logger is enabled for the ERROR Level.
        /// </summary>
        public bool IsErrorEnabled;
        /// <summary>
        /// Will return true if the current Logger is enabled for the FATAL Level.
        /// </summary>
        public bool IsFatalEnabled;
    }
}
