/*
 * Marks a property or field as left out of table mapping; both constructors only pass a field
 * name, or null, to the FieldAttribute base.
 */
using System.Data.Common;
using Galbenia.Collections;

namespace Galbenia.Web.ORM
{
    /// <summary>
    /// 指定字段不会映射到数据表
    /// </summary>
    public sealed class DbIgnoreAttribute : FieldAttribute
    {
        public DbIgnoreAttribute()
            : base(null)
        {

        }
        /// <summary>
        /// 指示关联的属性或字段不会映射到数据表
        /// </summary>
        /// <param name="fieldName">数据表字段名称</param>
        public DbIgnoreAttribute(string fieldName): base(fieldName)
        {
        }
    }
}
