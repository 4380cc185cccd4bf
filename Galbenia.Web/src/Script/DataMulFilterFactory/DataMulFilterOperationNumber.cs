/*
 * Builds a numeric condition in which the value is written unquoted. Both OperatorType 1 and
 * unknown types give "=", and 2 to 6 give >, <, >=, <= and <>. The value must parse as a decimal
 * under the invariant culture, and is then written back in canonical invariant form. Otherwise an
 * exception is thrown, so only the parsed number reaches the SQL text. The field name still goes
 * through the base FilterField check.
 */
using System;
using System.Globalization;

namespace Galbenia.Web.Script.DataMulFilterFactory
{
    /// <summary>
    /// 数字操作
    /// </summary>
    [Serializable]
    internal class DataMulFilterOperationNumber : DataMulFilterOperation
    {
        public DataMulFilterOperationNumber(Galbenia.Web.Models.DataMulFilterItem dataMulFilterItem) : base(dataMulFilterItem) { }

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
                //等于 
                case 1:
                    return string.Format(" {0} = {1} ", DataFieldCheck(DataMulFilterItem.DataField), DataValueCheck(DataMulFilterItem.Value));
                //大于
                case 2:
                    return string.Format(" {0} > {1} ", DataFieldCheck(DataMulFilterItem.DataField), DataValueCheck(DataMulFilterItem.Value));
                //小于
                case 3:
                    return string.Format(" {0} < {1} ", DataFieldCheck(DataMulFilterItem.DataField), DataValueCheck(DataMulFilterItem.Value));
                //大于等于
                case 4:
                    return string.Format(" {0} >= {1} ", DataFieldCheck(DataMulFilterItem.DataField), DataValueCheck(DataMulFilterItem.Value));
                //小于等于
                case 5:
                    return string.Format(" {0} <= {1} ", DataFieldCheck(DataMulFilterItem.DataField), DataValueCheck(DataMulFilterItem.Value));
                //不等于 
                case 6:
                    return string.Format(" {0} <> {1} ", DataFieldCheck(DataMulFilterItem.DataField), DataValueCheck(DataMulFilterItem.Value));
                default:
                    return string.Format(" {0} = {1} ", DataFieldCheck(DataMulFilterItem.DataField), DataValueCheck(DataMulFilterItem.Value));
            }
        }
        //检测参数是否为数字
        protected override string DataValueCheck(string text)
        {
            decimal number;
            // NumberStyles.Number allows surrounding whitespace, a sign, thousands separators and
            // a decimal point, and AllowExponent adds exponent notation. So " 1,234.50 " becomes
            // "1234.50" and "1e3" becomes "1000". Null becomes "", which fails to parse and
            // throws.
            if (decimal.TryParse((text ?? "").Trim(), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out number))
            {
                return number.ToString(CultureInfo.InvariantCulture);
            }
            throw new Exception("参数错误！");
        }
    }
}
