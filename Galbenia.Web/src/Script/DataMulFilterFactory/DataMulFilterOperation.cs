/*
 * Base class for turning one DataMulFilterItem into a SQL condition fragment. Subclasses return
 * GetAndOr() followed by their own operator text, so fragments can be joined one after another.
 * The connector comes from AndOr. Field and value checks default to SqlHelper.FilterField, and
 * subclasses override the value check to suit their type.
 */
using Galbenia.Web.Models;
using System;

namespace Galbenia.Web.Script.DataMulFilterFactory
{
    /// <summary>
    /// 组装的过程
    /// </summary>
    [Serializable]
    internal class DataMulFilterOperation
    {
        protected DataMulFilterItem DataMulFilterItem;

        internal DataMulFilterOperation(Galbenia.Web.Models.DataMulFilterItem dataMulFilterItem)
        {
            DataMulFilterItem = dataMulFilterItem;
        }

        /// <summary>
        /// 获取条件关系
        /// </summary>
        /// <returns></returns>
        internal virtual string GetAndOr()
        {
            // None gives two spaces and no keyword, for a condition that needs no connector. Any
            // value other than None or Or gives AND.
            if (DataMulFilterItem.AndOr == MulFilterTypeEnum.None)
                return "  ";
            if (DataMulFilterItem.AndOr == MulFilterTypeEnum.Or)
                return " OR ";
            return " AND ";
        }

        /// <summary>
        /// 获取SQL
        /// </summary>
        /// <returns></returns>
        internal virtual string GetSQLStr()
        {
            // The base class yields no condition. Only subclasses produce SQL.
            return "";
        }
        /// <summary>
        /// 判定列是否合法
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        protected virtual string DataFieldCheck(string text)
        {
            return SqlHelper.FilterField(text);
        }

        /// <summary>
        /// 判定参数值是否合法
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        protected virtual string DataValueCheck(string text)
        {
            return SqlHelper.FilterField(text);
        }
    }
}
