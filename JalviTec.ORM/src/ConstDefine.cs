namespace JalviTec.ORM
{
    /// <summary>
    /// 常量定义
    /// </summary>
    public static class ConstDefine
    {
        /// <summary>
        /// 参数关键字
        /// </summary>
        public const string SqlServerParameterKeyWord = "@";
    }
}
