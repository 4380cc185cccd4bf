using System;

namespace Galbenia.Web.Script.UI.Columns
{
    /// <summary>
    /// 扩展列实体类
    /// </summary>
    [Serializable]
    public class ExtensionColumnEntity
    {
        /// <summary>
        /// 获取或设置数据源的字段名称,根据数据源类型的DataTable可以支持格式化
        /// 例如 DataField="Date.change_ymd('yyyyMMdd','yyyy-MM-dd')"
        /// </summary>
        public string DataField { get; set; }
        /// <summary>
        /// 获取或设置列标题。
        /// </summary>
        public string Caption { get; set; }
        /// <summary>
        /// 获取或设置列是否合计
        /// </summary>
        public bool IsSummary { get; set; } = false;
        /// <summary>
        /// 获取或设置列类型
        /// </summary>
        public GridExtensionColumnType ColumnType { get; set; } = GridExtensionColumnType.TextColumn;
        /// <summary>
        /// 获取或设置JSON备用字段值
        /// </summary>
        public IHashObject Properties { get; set; } = new HashObject();
    }
}
