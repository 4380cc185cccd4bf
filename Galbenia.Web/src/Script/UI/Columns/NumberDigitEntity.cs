using System;

namespace Galbenia.Web.Script.UI.Columns
{
    /// <summary>
    /// 数值列进度、位数实体类
    /// </summary>
    [Serializable]
    public class NumberDigitEntity
    {
        /// <summary>
        /// 获取或设置数字类型，例如：单价、数量
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// 获取或设置补零
        /// </summary>
        public bool SupplyZero { get; set; } = false;
        /// <summary>
        /// 获取或设置小数点位数
        /// </summary>
        public int Digits { get; set; }
    }
}
