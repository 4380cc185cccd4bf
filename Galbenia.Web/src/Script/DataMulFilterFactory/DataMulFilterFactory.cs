/*
 * Picks the filter-building class for one filter item from its DataType, compared
 * case-insensitively. "number" and "date" get their own classes. "text" and any other value use
 * the text class. A null DataType throws at ToLower.
 */
using System;

namespace Galbenia.Web.Script.DataMulFilterFactory
{
    /// <summary>
    /// 生成器模式
    /// </summary>
    [Serializable]
    internal class DataMulFilterFactory
    {
        /// <summary>
        /// 根据逻辑创建
        /// </summary>
        /// <returns></returns>
        internal static DataMulFilterOperation CreateOperation(Galbenia.Web.Models.DataMulFilterItem dataMulFilterItem)
        {
            switch (dataMulFilterItem.DataType.ToLower())
            {
                case "text":
                    return new DataMulFilterOperationText(dataMulFilterItem);
                case "number":
                    return new DataMulFilterOperationNumber(dataMulFilterItem);
                case "date":
                    return new DataMulFilterOperationDate(dataMulFilterItem);
                default:
                    return new DataMulFilterOperationText(dataMulFilterItem);
            }
        }
    }
}
