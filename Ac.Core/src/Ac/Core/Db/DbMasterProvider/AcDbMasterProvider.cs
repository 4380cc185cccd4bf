namespace Ac.Core.Db.DbMasterProvider
{
    /// <summary>
    /// 数据库主库程序
    /// </summary>
    public partial class AcDbMasterProvider : IDbMasterProvider
    {
    }
}
