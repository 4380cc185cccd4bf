namespace JalviTec.ORM
{
    /// <summary>
    /// Imported with using static by SqlSugarQueryable.SixTables.cs, which uses none of its members.
    /// </summary>
    public static class SqlService
    {
    }
}
