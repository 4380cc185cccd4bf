/*
 * Builds a date condition with a quoted value. For the default case the result is GetAndOr plus "
 * field = 'value' ". OperatorType 1 treats the value as a whole day: it yields field >= 'D' AND
 * field < 'next day', with the next day computed by GetNextDayDate. OperatorTypes 2 to 6 map to >,
 * <, >=, <= and <>. Values must pass the keyword check and have single quotes doubled. The field
 * name goes through the base FilterField check.
 */
using System;
using System.Text.RegularExpressions;

namespace Galbenia.Web.Script.DataMulFilterFactory
{
    /// <summary>
    /// 时间操作
    /// </summary>
    [Serializable]
    internal class DataMulFilterOperationDate : DataMulFilterOperation
    {
        public DataMulFilterOperationDate(Galbenia.Web.Models.DataMulFilterItem dataMulFilterItem) : base(dataMulFilterItem) { }

        internal override string GetSQLStr()
        {
            return GetAndOr() + GetOperation();
        }
        
        /// <summary>
        /// 获取时间范围
        /// </summary>
        /// <returns></returns>
        private string GetOperation()
        {
            switch (DataMulFilterItem.OperatorType)
            {
                //时间段
                case 1:
                    // Both the entered value and the computed next day pass through the value
                    // check. An unparsable value throws in GetNextDayDate.
                    return string.Format(" {0} >= '{1}' AND {0} < '{2}' ", DataFieldCheck(DataMulFilterItem.DataField), DataValueCheck(DataMulFilterItem.Value), DataValueCheck(GetNextDayDate(DataMulFilterItem.Value)));
                //大于 
                case 2:
                    return string.Format(" {0} > '{1}' ", DataFieldCheck(DataMulFilterItem.DataField), DataValueCheck(DataMulFilterItem.Value));
                //小于 
                case 3:
                    return string.Format(" {0} < '{1}' ", DataFieldCheck(DataMulFilterItem.DataField), DataValueCheck(DataMulFilterItem.Value));
                //大于等于 
                case 4:
                    return string.Format(" {0} >= '{1}' ", DataFieldCheck(DataMulFilterItem.DataField), DataValueCheck(DataMulFilterItem.Value));
                //小于等于 
                case 5:
                    return string.Format(" {0} <= '{1}' ", DataFieldCheck(DataMulFilterItem.DataField), DataValueCheck(DataMulFilterItem.Value));
                //不等于 
                case 6:
                    return string.Format(" {0} <> '{1}' ", DataFieldCheck(DataMulFilterItem.DataField), DataValueCheck(DataMulFilterItem.Value));
                default:
                    return string.Format(" {0} = '{1}' ", DataFieldCheck(DataMulFilterItem.DataField), DataValueCheck(DataMulFilterItem.Value));
            }
        }
        //检测参数是否合法
        protected override string DataValueCheck(string text)
        {
            // The text is lowercased and matched as substrings, so a value containing "from" or
            // "select" anywhere throws. Entries with a leading space, such as " or", match only
            // after a space.
            if (!string.IsNullOrEmpty(text) && Regex.IsMatch(text.ToLower(), "response|group_concat|cmd|sysdate|xor|declare|db_name|char| and| or|truncate| asc| desc|drop |table|count|from|select|insert|update|delete|union|into|load_file|outfile"))
            {
                throw new Exception("参数错误！");
            }
            // Null becomes an empty string, and each ' becomes '' so it stays inside the quoted
            // literal.
            return (text ?? "").Replace("'", "''");
        }
        /// <summary>
        /// 获取后一天
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        private string GetNextDayDate(string date)
        {
            DateTime endDate;
            // Parsing uses the current culture. The "/" in the output format is replaced by that
            // culture's date separator.
            if (DateTime.TryParse(date, out endDate))
                return endDate.AddDays(+1).ToString("yyyy/MM/dd");
            throw new Exception("参数错误！");

        }
    }
}
