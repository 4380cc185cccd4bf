namespace Galbenia.Web.Entity.Internal
{
    /// <summary>
    /// 属性专属对象
    /// </summary>
    internal sealed class PropertyMetadata
    {
        /// <summary>
        /// 数据库中的字段名
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// 属性信息
        /// </summary>
        public System.Reflection.PropertyInfo PropertyInfo { get; set; }

        /// <summary>
        /// 字段信息
        /// </summary>
        public System.Reflection.FieldInfo FieldInfo { get; set; }

        /// <summary>
        /// 是否为忽略属性
        /// </summary>
        public bool IsDbIgnore { get; set; }
    }
}
