/*
 * Holds one column's mapping settings. The property, column, entity and table names can be set
 * only inside this assembly. Length, description, default value, data type, decimal digits and the
 * nullable, identity, key and ignore flags can be set by any caller.
 */
using System;

namespace JalviTec.ORM
{
    [Serializable]
    public class EntityColumnSettings
    {
        public string PropertyName { get; internal set; }

        public string DbColumnName { get; internal set; }

        public string EntityName { get; internal set; }

        public string DbTableName { get; internal set; }

        public int Length { get; set; }

        public string ColumnDescription { get; set; }

        public string DefaultValue { get; set; }

        public bool IsNullable { get; set; }

        public bool IsIdentity { get; set; }

        public bool IsPrimarykey { get; set; }

        public bool IsIgnore { get; set; }

        public bool IsOnlyIgnoreInsert { get; set; }

        public bool IsOnlyIgnoreUpdate { get; set; }

        public string DataType { get; set; }

        public int DecimalDigits { get; set; }
    }
}
