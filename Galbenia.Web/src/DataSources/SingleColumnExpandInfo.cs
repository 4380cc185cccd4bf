using System;
using System.Collections.Generic;

namespace Galbenia.Web.DataSources
{
    /// <summary>
    /// 单列合并字段信息
    /// </summary>
    [Serializable]
    public sealed class SingleColumnExpandInfo
    {
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Columns
        /// </summary>
        public IList<SingleColumnExpandField> Columns { get; set; } = new List<SingleColumnExpandField>();
    }
}
