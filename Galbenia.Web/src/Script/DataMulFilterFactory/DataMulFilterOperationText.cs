/*
 * Builds a text condition using LIKE or =, with the value in single quotes. OperatorType 1 and
 * unknown types give a contains pattern, 2 gives equality, 3 a starts-with pattern and 4 an
 * ends-with pattern. For example, field Name, value ab and type 3 give " Name LIKE 'ab%' ". Both
 * field and value go through the base SqlHelper.FilterField check, since this class does not
 * override it.
 */
using System;

namespace Galbenia.Web.Script.DataMulFilterFactory
{
    /// <summary>
    /// 字符操作
    /// </summary>
    [Serializable]
    internal class DataMulFilterOperationText : DataMulFilterOperation
    {
        internal DataMulFilterOperationText(Galbenia.Web.Models.DataMulFilterItem dataMulFilterItem) : base(dataMulFilterItem) { }

        internal override string GetSQLStr()
        {
            return GetAndOr() + GetOperation();
        }
        /// <summary>
        /// 获取符号类型
        /// </summary>
        /// <returns></returns>
        private string GetOperation()
        {
            switch (DataMulFilterItem.OperatorType)
            {
                //包含
                case 1:
                    // The % wildcards are added around the value after the check, so they are not
                    // subject to it.
                    return string.Format(" {0} LIKE '%{1}%' ", DataFieldCheck(DataMulFilterItem.DataField), DataValueCheck(DataMulFilterItem.Value));
                //等于
                case 2:
                    return string.Format(" {0} = '{1}' ", DataFieldCheck(DataMulFilterItem.DataField), DataValueCheck(DataMulFilterItem.Value));
                //开始于
                case 3:
                    return string.Format(" {0} LIKE '{1}%' ", DataFieldCheck(DataMulFilterItem.DataField), DataValueCheck(DataMulFilterItem.Value));
                //结束于
                case 4:
                    return string.Format(" {0} LIKE '%{1}' ", DataFieldCheck(DataMulFilterItem.DataField), DataValueCheck(DataMulFilterItem.Value));
                default:
                    return string.Format(" {0} LIKE '%{1}%' ", DataFieldCheck(DataMulFilterItem.DataField), DataValueCheck(DataMulFilterItem.Value));
            }
        }
    }
}
