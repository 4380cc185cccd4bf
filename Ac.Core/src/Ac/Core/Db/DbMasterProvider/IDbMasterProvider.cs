using Ac.Model.System;

namespace Ac.Core.Db.DbMasterProvider
{
    /// <summary>
    /// 数据库主库: where the master (configuration) database is.
    /// </summary>
    public interface IDbMasterProvider
    {
        DbConnectionModel GetDbConnectionInfo();
    }
}
