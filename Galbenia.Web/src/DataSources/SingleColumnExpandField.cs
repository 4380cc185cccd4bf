using System;

namespace Galbenia.Web.DataSources
{
    /// <summary>
    /// SingleColumnExpandField
    /// </summary>
    [Serializable]
    public sealed class SingleColumnExpandField
    {
        /// <summary>
        /// 字段显示名
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// 字段数据列名
        /// </summary>
        public string DataField { get; set; }
    }
}
