/*
 * Maps a LINQ expression node type to the SQL operator text used when building conditions.
 */
using System;
using System.Linq.Expressions;

namespace JalviTec.ORM.ContextExtensions.Common
{
    internal static class ConditionVisitorExtension
    {
        /// <summary>
        /// Sql对应运算操作符
        /// </summary>
        /// <param name="type">表达式类型(如：And、Or等)</param>
        /// <returns>Sql语言对应的表达式</returns>
        internal static string ToSqlOperator(this ExpressionType type)
        {
            switch (type)
            {
                // Bitwise And/Or and short-circuit AndAlso/OrElse map to the same SQL keyword, so
                // x.A && x.B and x.A & x.B both give AND.
                case ExpressionType.And:
                case ExpressionType.AndAlso: return ("AND");
                case ExpressionType.Or:
                case ExpressionType.OrElse: return ("OR");
                case ExpressionType.Equal: return ("=");
                case ExpressionType.NotEqual: return ("<>");
                case ExpressionType.GreaterThan: return (">");
                case ExpressionType.GreaterThanOrEqual: return (">=");
                case ExpressionType.LessThan: return ("<");
                case ExpressionType.LessThanOrEqual: return ("<=");
                case ExpressionType.Not: return ("Not");
                // Any other node type, such as Add or Call, throws a plain Exception instead of
                // producing partial SQL.
                default:
                    throw new Exception("不支持该方法");
            }
        }
    }
}
