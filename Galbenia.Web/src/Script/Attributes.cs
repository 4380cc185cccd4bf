using System;

namespace Galbenia.Web.Script
{
    /// <summary>
    /// 标注字段需要在脚本标签间交换的属性。
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class NeedSerializedAttribute : Attribute
    {
        /// <summary>
        /// 默认构造函数。
        /// </summary>
        public NeedSerializedAttribute() { }
    }

    /// <summary>
    /// 使用DelayQuery的Datasource标注此Attribute，使其在第一次载入页面时不执行查询,名字标识是否需要：
    /// 在多表求和报表的DataSource使用此标注
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DelayQueryAttribute : Attribute
    {
        /// <summary>
        /// 默认构造函数。
        /// </summary>
        public DelayQueryAttribute() { }
    }
}
