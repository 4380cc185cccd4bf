using System;

namespace Ac.Model.Attr
{
    /// <summary>
    /// Excel列: binds a property to the sheet column whose title is Name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
        public ColumnAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        /// <summary>
        /// 必填
        /// </summary>
        public bool Required { get; set; }
        /// <summary>
        /// 条件必填
        /// </summary>
        public bool RequiredCondition { get; set; }
        /// <summary>
        /// 所属区域
        /// </summary>
        public string Area { get; set; }
        /// <summary>
        /// 对齐方式
        /// </summary>
        public string TextAlign { get; set; } = "left";
    }
}
