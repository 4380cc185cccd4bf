using System;

namespace JalviTec.ORM
{
    /// <summary>
    /// Maps a property to its column. A blank ColumnName means the property name; PropertyName is
    /// filled in by SqlSugarEntityService.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ColumnMapperAttribute : Attribute
    {
        public string ColumnName { get; set; }

        public string PropertyName { get; set; }

        /// <summary>
        /// Not a column: left out of queries, inserts and updates.
        /// </summary>
        public bool IsIgnored { get; set; }

        public bool IsIdentity { get; set; }

        public bool IsPrimaryKey { get; set; }

        public bool IsNullable { get; set; }

        /// <summary>
        /// Read but never inserted or updated.
        /// </summary>
        public bool IsReadOnly { get; set; }

        public string ColumnDescription { get; set; }

        public string ColumnDataType { get; set; }
    }
}
