/*
 * Copies column settings between SqlSugar's EntityColumnInfo and EntityColumnSettings, so callers
 * can edit a detached snapshot and apply it afterwards. Create takes a copy, Reset writes one
 * back, and SetIgnore and SetReadonly adjust the insert and update exclusion flags. Reset applies
 * the ignore flag last through SetIgnore, so an ignored column always ends up excluded from both
 * insert and update.
 */
using SqlSugar;

namespace JalviTec.ORM.SqlSugarExs
{
    /// <summary>
    /// 为SqlSugar的EntityColumnInfo对象扩展方法
    /// </summary>
    public static class EntityColumnInfoExtensions
    {
        /// <summary>
        /// 创建EntityColumnSettings对象
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        public static EntityColumnSettings Create(this EntityColumnInfo column)
        {
            // Copies fifteen fields; changes to the returned object do not reach the column until
            // Reset is called with it.
            var setting = new EntityColumnSettings
            {
                ColumnDescription = column.ColumnDescription,
                DataType = column.DataType,
                DbColumnName = column.DbColumnName,
                DbTableName = column.DbTableName,
                DecimalDigits = column.DecimalDigits,
                DefaultValue = column.DefaultValue,
                EntityName = column.EntityName,
                IsIdentity = column.IsIdentity,
                IsIgnore = column.IsIgnore,
                IsNullable = column.IsNullable,
                IsPrimarykey = column.IsPrimarykey,
                Length = column.Length,
                PropertyName = column.PropertyName,
                IsOnlyIgnoreInsert = column.IsOnlyIgnoreInsert,
                IsOnlyIgnoreUpdate = column.IsOnlyIgnoreUpdate
            };
            return setting;
        }

        /// <summary>
        /// 重新设置EntityColumnInfo数据
        /// </summary>
        /// <param name="column"></param>
        /// <param name="settings"></param>
        public static void Reset(this EntityColumnInfo column, EntityColumnSettings settings)
        {
            // A null settings object leaves every field of the column unchanged.
            if (settings == null)
                return;
            column.ColumnDescription = settings.ColumnDescription;
            column.DataType = settings.DataType;
            column.DbColumnName = settings.DbColumnName;
            column.DbTableName = settings.DbTableName;
            column.DecimalDigits = settings.DecimalDigits;
            column.DefaultValue = settings.DefaultValue;
            column.EntityName = settings.EntityName;
            column.IsIdentity = settings.IsIdentity;
            column.IsNullable = settings.IsNullable;
            column.IsPrimarykey = settings.IsPrimarykey;
            column.Length = settings.Length;
            column.PropertyName = settings.PropertyName;
            column.IsOnlyIgnoreInsert = settings.IsOnlyIgnoreInsert;
            column.IsOnlyIgnoreUpdate = settings.IsOnlyIgnoreUpdate;
            // Runs after the insert and update flags are copied, so IsIgnore true overrides them.
            // Settings with IsIgnore true and IsOnlyIgnoreInsert false still end with
            // IsOnlyIgnoreInsert true.
            SetIgnore(column, settings.IsIgnore);
        }

        /// <summary>
        /// 是否忽略查询和更新
        /// </summary>
        /// <param name="entityColumnInfo"></param>
        /// <param name="isIgnore"></param>
        public static void SetIgnore(this EntityColumnInfo entityColumnInfo, bool isIgnore)
        {
            entityColumnInfo.IsIgnore = isIgnore;
            // Passing false only clears IsIgnore; the insert and update exclusion flags keep
            // whatever values they had.
            if (isIgnore)
            {
                entityColumnInfo.IsOnlyIgnoreInsert = isIgnore;
                entityColumnInfo.IsOnlyIgnoreUpdate = isIgnore;
            }
        }

        /// <summary>
        /// 设置属性不能进行新增和修改
        /// </summary>
        /// <param name="entityColumnInfo"></param>
        /// <param name="isReadonly"></param>
        public static void SetReadonly(this EntityColumnInfo entityColumnInfo, bool isReadonly)
        {
            // Flags can only be turned on here: if IsOnlyIgnoreInsert is already true,
            // SetReadonly(false) leaves it true.
            entityColumnInfo.IsOnlyIgnoreInsert = entityColumnInfo.IsOnlyIgnoreInsert ? true : isReadonly;
            entityColumnInfo.IsOnlyIgnoreUpdate = entityColumnInfo.IsOnlyIgnoreUpdate ? true : isReadonly;
        }
    }
}
