using SqlSugar;

namespace System
{
    /// <summary>
    /// 数据表基类: the key is a bigint the application assigns (IdTools.NextId), not an identity.
    /// </summary>
    public class BaseDb
    {
        [SugarColumn(IsPrimaryKey = true)]
        public long Id { get; set; }
    }

    /// <summary>
    /// 数据表基类 with the creation and last change times that AddFill and EditFill stamp.
    /// </summary>
    public class BasicsDb : BaseDb
    {
        public DateTime CreateDate { get; set; }
        public DateTime? ModifyDate { get; set; }
    }
}
