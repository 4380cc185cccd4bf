using System.Data;
using System.Data.SqlClient;
using JalviTec.ORM.ContextExtensions;
using JalviTec.ORM.ContextExtensions.Queryable;

namespace JalviTec.ORM
{
    /// <summary>
    ///  ORM上下文接口
    /// </summary>
    public interface IORMContext: IDbConnection
    {
        /// <summary>
        /// 数据库上下文配置
        /// </summary>
        IORMContextConfiguration Configuration { get; set; }
        /// <summary>
        /// 事务
        /// </summary>
        new IDbTransaction Transaction{ get; }

        /// <summary>
        /// 是否开启事务
        /// </summary>
        /// <returns></returns>
        bool HasBeginTransaction();

        /// <summary>
        /// 回滚事务
        /// </summary>
        void Rollback();

        /// <summary>
        /// 提交事务
        /// </summary>
        void Commit();


        /// <summary>
        /// Get-only in this interface. The setter inherited from IDbConnection is still reachable
        /// through that interface.
        /// </summary>
        string ConnectionString { get; }
    }
}
