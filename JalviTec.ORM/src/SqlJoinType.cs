namespace JalviTec.ORM
{
    /// <summary>
    /// 连接类型. The numbers equal SqlSugar's JoinType, because the join expressions are converted
    /// by number.
    /// </summary>
    public enum SqlJoinType
    {
        Inner = 0,
        Left = 1,
        Right = 2,
        Full = 3
    }
}
