/*
 * Turns an entity type's public properties into SQL fragments for INSERT and UPDATE: column and
 * parameter lists, SET lists, key-based WHERE text and a bracketed table name. Two
 * HandleColumns<T> lists filled from lambdas pick the columns. A non-empty include list narrows
 * the properties, and the ignore list removes names. ColumnMapperAttribute can rename, drop or
 * mark a column as identity, while parameters stay named @PropertyName so values bind by property.
 * Lambda predicates go to LambdaInterpreter and are joined with AND.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace JalviTec.ORM.ContextExtensions.Common
{
    internal class ExtenseableCommon<T> where T : class
    {
        internal string GetInsertColumns(HandleColumns<T> handleColumns, HandleColumns<T> ignoreColumns)
        {

            var sbColumns = new StringBuilder();
            var sbValues = new StringBuilder();

            var props = typeof(T).GetProperties();
            var prefix = "";

            // limit to only the columns specified
            if (handleColumns.Columns.Count > 0)
                props = props.Where(a => handleColumns.Columns.Contains(a.Name)).ToArray();
            // Ignore wins over include, so a name in both lists is dropped; matching is by exact,
            // case-sensitive property name.
            props = props.Where(a => !ignoreColumns.Columns.Contains(a.Name)).ToArray();

            sbColumns.Append("(");
            sbValues.Append("(");
            foreach (var propertyInfo in props)
            {
                var mapperConfigAttribute = propertyInfo.GetCustomAttribute<ColumnMapperAttribute>();
                var colomn = propertyInfo.Name;
                if (mapperConfigAttribute != null)
                {
                    if (mapperConfigAttribute.IsIgnored || mapperConfigAttribute.IsIdentity)
                    {
                        continue;
                    }
                    else if (!string.IsNullOrWhiteSpace(mapperConfigAttribute.ColumnName))
                        colomn = mapperConfigAttribute.ColumnName;
                }

                sbColumns.Append(prefix + colomn);
                // The parameter keeps the property name even when the column is renamed, so the
                // values object is bound by property.
                sbValues.Append(prefix + "@" + propertyInfo.Name);
                prefix = " , ";
            }

            sbColumns.Append(")");
            sbValues.Append(")");

            return sbColumns.ToString() + " values " + sbValues.ToString();

        }
        internal string GetUpdateColumns(HandleColumns<T> handleColumns, HandleColumns<T> ignoreColumns, IEnumerable<string> keys)
        {
            var sbColumns = new StringBuilder();
            var props = typeof(T).GetProperties();
            var prefix = "";

            // limit to only the columns specified
            if (handleColumns.Columns.Count > 0)
                props = props.Where(a => handleColumns.Columns.Contains(a.Name)).ToArray();
            props = props.Where(a => !ignoreColumns.Columns.Contains(a.Name) && !keys.Contains(a.Name)).ToArray();

            foreach (var propertyInfo in props)
            {
                var mapperConfigAttribute = propertyInfo.GetCustomAttribute<ColumnMapperAttribute>();
                var colomn = propertyInfo.Name;
                if (mapperConfigAttribute != null)
                {
                    if (mapperConfigAttribute.IsIgnored || mapperConfigAttribute.IsIdentity)
                    {
                        continue;
                    }
                    else if (!string.IsNullOrWhiteSpace(mapperConfigAttribute.ColumnName))
                        colomn = mapperConfigAttribute.ColumnName;
                }

                sbColumns.Append(prefix + colomn + " = @" + propertyInfo.Name + " ");
                prefix = " , ";
            }

            return sbColumns.ToString();
        }
        internal string GetWhereClause(IEnumerable<string> keys)
        {
            var sbColumns = new StringBuilder();
            var props = typeof(T).GetProperties();
            var prefix = "";
            props = props.Where(a => keys.Contains(a.Name)).ToArray();

            foreach (var propertyInfo in props)
            {
                var mapperConfigAttribute = propertyInfo.GetCustomAttribute<ColumnMapperAttribute>();
                var colomn = propertyInfo.Name;
                if (mapperConfigAttribute != null)
                {
                    if (mapperConfigAttribute.IsIgnored)
                    {
                        continue;
                    }
                    else if (!string.IsNullOrWhiteSpace(mapperConfigAttribute.ColumnName))
                        colomn = mapperConfigAttribute.ColumnName;
                }

                sbColumns.Append(prefix + colomn + " = @" + propertyInfo.Name + " ");
                prefix = " AND ";
            }

            return sbColumns.ToString();
        }
        /// <summary>
        /// Returns " WHERE a AND b" with each predicate translated by LambdaInterpreter, or an
        /// empty string for an empty list, so it can be appended unconditionally.
        /// </summary>
        internal string GetWhereClause(List<Expression<Func<T, bool>>> expressions)
        {
            var stringBuilder = new StringBuilder();

            if (expressions.Count > 0)
            {
                stringBuilder.Append(" WHERE ");
                for (int i = 0; i < expressions.Count; i++)
                {
                    if (i > 0) stringBuilder.Append(" AND ");
                    Expression<Func<T, bool>> item = expressions[i];
                    stringBuilder.Append(LambdaInterpreter.GetWhereByLambda<T>(item));
                }
            }
            return stringBuilder.ToString();
        }
        /// <summary>
        /// Accepts x =&gt; x.Prop or x =&gt; new { x.A, x.B }; any other body throws
        /// ArgumentException. A lone value-type member arrives wrapped in a conversion to object,
        /// which is unwrapped.
        /// </summary>
        internal IList<string> GetPropertyNames(Expression<Func<T, object>> expression)
        {
            var newExpression = expression.Body as NewExpression;
            if (newExpression != null)
            {
                // Names come from the anonymous type's members, so x => new { x.A } yields "A" but
                // a renamed member such as new { Key = x.A } yields "Key".
                return newExpression.Members.Select(m => m.Name).ToList();
            }
            var member = (expression.Body as UnaryExpression)?.Operand as MemberExpression ?? expression.Body as MemberExpression;
            if (member != null)
            {
                return new List<string> { member.Member.Name };
            }
            else throw new ArgumentException("无法解析Lamda表达式");
        }

        /// <summary>
        /// Reads TableMapperAttribute, including one inherited from a base class, and throws when
        /// it is missing or its TableName is null. Square brackets are stripped and the name
        /// rewrapped, so "Users" and "[Users]" both give "[Users]".
        /// </summary>
        internal string GetTableName()
        {
            var typeInfo = typeof(T);//获取类型信息
            // 要求实体类上面必须有标记Dapper映射的一个Attr，否则将剋抛出异常

            var MaperAttrs = typeInfo.GetCustomAttributes(typeof(TableMapperAttribute), true).FirstOrDefault() as TableMapperAttribute;
            var tableName = MaperAttrs?.TableName;
            if (tableName == null)
                throw new Exception("类：" + typeof(T).Name + " 未指定表名称");
            return "[" + tableName.Replace("[", "").Replace("]", "") + "]";
        }
    }

    /// <summary>
    /// Accumulates property names for the include or ignore filters. GetColumns calls add up and
    /// duplicates are kept; an empty list means no include restriction and nothing ignored.
    /// </summary>
    internal class HandleColumns<T> where T : class
    {
        public readonly List<string> Columns = new List<string>();
        public void GetColumns(Expression<Func<T, object>> propertyExpression)
        {
            var addColumns = GetPropertyNames(propertyExpression);
            Columns.AddRange(addColumns);
        }
        private List<string> GetPropertyNames(Expression<Func<T, object>> expression)
        {
            var newExpression = expression.Body as NewExpression;
            if (newExpression != null)
            {
                return newExpression.Members.Select(m => m.Name).ToList();
            }
            var member = (expression.Body as UnaryExpression)?.Operand as MemberExpression ?? expression.Body as MemberExpression;
            if (member != null)
            {
                return new List<string> { member.Member.Name };
            }
            else throw new ArgumentException("Update更新错误：无法解析Lamda表达式");
        }
    }
}
