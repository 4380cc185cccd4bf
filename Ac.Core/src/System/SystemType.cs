namespace System
{
    /// <summary>
    /// 软件版本类型, the value of the AcSourceType setting.
    /// </summary>
    public enum SystemType
    {
        /// <summary>
        /// 财务软件
        /// </summary>
        AC,
        /// <summary>
        /// S/RP3云+财务软件
        /// </summary>
        S3,
        /// <summary>
        /// D/RP9云+财务软件
        /// </summary>
        D9
    }
}
