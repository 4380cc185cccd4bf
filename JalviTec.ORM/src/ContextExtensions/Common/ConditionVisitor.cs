using System;
using System.Linq.Expressions;
using System.Reflection;
using SqlSugar;

namespace JalviTec.ORM.ContextExtensions.Common
{
    /// <summary>
    /// Turns a condition lambda into SQL Server condition text: columns by ColumnMapperAttribute name
    /// (else the property name), operators from ToSqlOperator, and values written in as literals, since
    /// the text is all that GetWhereClause returns.
    /// </summary>
    internal class ConditionVisitor
    {
        private string condition = "";

        internal void Visit(Expression expression)
        {
            condition = ToSql(expression);
        }

        internal string Condition()
        {
            return condition;
        }

        private static string ToSql(Expression node)
        {
            switch (node)
            {
                case LambdaExpression lambda:
                    return ToSql(lambda.Body);
                case BinaryExpression binary:
                    var sqlOperator = binary.NodeType.ToSqlOperator();
                    var right = ToSql(binary.Right);
                    // A comparison with null becomes IS NULL or IS NOT NULL.
                    if (right == "NULL" && (sqlOperator == "=" || sqlOperator == "<>"))
                        sqlOperator = sqlOperator == "=" ? "IS" : "IS NOT";
                    return "(" + ToSql(binary.Left) + " " + sqlOperator + " " + right + ")";
                case UnaryExpression convert when convert.NodeType == ExpressionType.Convert:
                    return ToSql(convert.Operand);
                case UnaryExpression unary:
                    return unary.NodeType.ToSqlOperator() + " " + ToSql(unary.Operand);
                case MemberExpression member when member.Expression is ParameterExpression:
                    var columnName = member.Member.GetCustomAttribute<ColumnMapperAttribute>()?.ColumnName;
                    return string.IsNullOrWhiteSpace(columnName) ? member.Member.Name : columnName;
                default:
                    // Anything without the lambda's parameter is a value: evaluated and written as a literal.
                    var value = Expression.Lambda(node).Compile().DynamicInvoke();
                    return UtilMethods.GetSqlString(SqlSugar.DbType.SqlServer, "@value", new[] { new SugarParameter("@value", value) });
            }
        }
    }
}
