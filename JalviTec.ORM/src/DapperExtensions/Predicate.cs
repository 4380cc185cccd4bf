/*
 * Builds composable SQL WHERE conditions from strongly typed lambdas. The Predicates factory
 * reduces each lambda to a property name only; the column name is looked up later, in GetSql,
 * through the context's SqlSugar client. Comparison predicates turn Operator plus Not into one SQL
 * operator. Value predicates pass their values through ReflectionHelper.SetParameterName with the
 * shared SqlParameters. PredicateGroup nests any of them in parentheses joined by AND or OR.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace JalviTec.ORM.DapperExtensions
{
    public static class Predicates
    {
        /// <summary>
        /// The lambda must resolve to a property: if ReflectionHelper.GetProperty returns another
        /// member kind, the as cast yields null and reading Name throws NullReferenceException. The
        /// same holds for Property, Between and Sort.
        /// </summary>
        public static IFieldPredicate Field<T>(Expression<Func<T, object>> expression, Operator op, object value, bool not = false) where T : class
        {
            var metaData = ReflectionHelper.GetProperty(expression) as PropertyInfo;
            return new FieldPredicate<T> { PropertyName = metaData.Name, Operator = op, Value = value, Not = not };
        }

        /// <summary>
        /// Compares a column of T with a column of T2; no value is bound, both sides are columns.
        /// </summary>
        public static IPropertyPredicate Property<T, T2>(Expression<Func<T, object>> expression, Operator op, Expression<Func<T2, object>> expression2, bool not = false) where T : class where T2 : class
        {
            var metaData = ReflectionHelper.GetProperty(expression) as PropertyInfo;
            var metaData2 = ReflectionHelper.GetProperty(expression2) as PropertyInfo;
            return new PropertyPredicate<T, T2> { PropertyName = metaData.Name, PropertyName2 = metaData2.Name, Operator = op, Not = not };
        }

        /// <summary>
        /// The params array becomes the group's Predicates list directly; with no arguments the
        /// group renders as (1=1).
        /// </summary>
        public static IPredicateGroup Group(GroupOperator op, params IPredicate[] predicate)
        {
            return new PredicateGroup
            {
                Operator = op,
                Predicates = predicate
            };
        }
        public static IBetweenPredicate Between<T>(Expression<Func<T, object>> expression, BetweenValues values, bool not = false) where T : class
        {
            var metaData = ReflectionHelper.GetProperty(expression) as PropertyInfo;
            return new BetweenPredicate<T> { Not = not, PropertyName = metaData.Name, Value = values };
        }

        /// <summary>
        /// Only captures name and direction, no SQL is produced here, and unlike the other
        /// factories T has no class constraint.
        /// </summary>
        public static ISort Sort<T>(Expression<Func<T, object>> expression, bool ascending = true)
        {
            var metaData = ReflectionHelper.GetProperty(expression) as PropertyInfo;
            return new Sort { PropertyName = metaData.Name, Ascending = ascending };
        }
    }
    /// <summary>
    /// Base class for predicates.
    /// </summary>
    public abstract class BasePredicate : IBasePredicate
    {
        public string PropertyName { get; set; }

        public abstract string GetSql(IORMContext ormContext, SqlParameters parameters);
        /// <summary>
        /// Maps a property name to its database column through the client's EntityMaintenance,
        /// using entityType's mapping.
        /// </summary>
        protected virtual string GetColumnName(Type entityType, IORMContext ormContext, string propertyName)
        {
            var dbContext = ormContext.Client();
            var colomn = dbContext.EntityMaintenance.GetDbColumnName(propertyName, entityType);
            return colomn;
        }
    }
    /// <summary>
    /// Base class for comparing operations.
    /// </summary>
    public abstract class ComparePredicate : BasePredicate
    {
        public Operator Operator { get; set; }
        public bool Not { get; set; }
        /// <summary>
        /// Not flips the operator to its complement instead of wrapping the SQL in NOT, e.g. Gt
        /// with Not gives "&lt;=". Any operator not listed, including equality, falls to "=" or
        /// "&lt;&gt;".
        /// </summary>
        public virtual string GetOperatorString()
        {
            switch (this.Operator)
            {
                case Operator.Gt:
                    return Not ? "<=" : ">";
                case Operator.Ge:
                    return Not ? "<" : ">=";
                case Operator.Lt:
                    return Not ? ">=" : "<";
                case Operator.Le:
                    return Not ? ">" : "<=";
                case Operator.Like:
                    return Not ? "NOT LIKE" : "LIKE";
                default:
                    return Not ? "<>" : "=";
            }
        }
    }

    public class PropertyPredicate<T, T2> : ComparePredicate, IPropertyPredicate where T : class where T2 : class
    {
        public string PropertyName2 { get; set; }
        public override string GetSql(IORMContext ormContext, SqlParameters parameters)
        {
            string columnName = GetColumnName(typeof(T), ormContext, PropertyName);
            string columnName2 = GetColumnName(typeof(T2), ormContext, PropertyName2);
            // Produces e.g. "(Price > Cost)" from the mapped column names of T and T2.
            return String.Format("({0} {1} {2})", columnName, GetOperatorString(), columnName2);
        }
    }
    public struct BetweenValues
    {
        public object Value1 { get; set; }
        public object Value2 { get; set; }
    }
    /// <summary>
    /// Defines an between comparison.
    /// </summary>

    public class BetweenPredicate<T> : BasePredicate, IBetweenPredicate where T : class
    {
        public override string GetSql(IORMContext ormContext, SqlParameters parameters)
        {
            string columnName = GetColumnName(typeof(T), ormContext, PropertyName);

            // Both bounds are registered under the same PropertyName, and the returned strings are
            // what appears in the SQL.
            string value1 = ReflectionHelper.SetParameterName(parameters, PropertyName, Value.Value1);
            string value2 = ReflectionHelper.SetParameterName(parameters, PropertyName, Value.Value2);

            // Gives "(Age BETWEEN p1 AND p2)" or, with Not, "(Age NOT BETWEEN p1 AND p2)", where
            // p1 and p2 are the strings returned above.
            return String.Format("({0} {1}BETWEEN {2} AND {3})", columnName, Not ? "NOT " : String.Empty, value1, value2);
        }

        public BetweenValues Value { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the result of the predicate should be negated.
        /// </summary>
        public bool Not { get; set; }
    }

    /// <summary>
    /// Defines a group of predicates.
    /// </summary>
    public class PredicateGroup : IPredicateGroup
    {
        private string EmptyExpression { get { return "1=1"; } }

        public GroupOperator Operator { get; set; }
        public IList<IPredicate> Predicates { get; set; }

        public string GetSql(IORMContext sqlGenerator, SqlParameters parameters)
        {
            // Only And gives AND; every other GroupOperator value joins with OR.
            var seperator = Operator == GroupOperator.And ? " AND " : " OR ";
            // The separator is added only once the builder holds text, so a child returning an
            // empty string adds none. Example: And over children returning X and Y gives "(X AND
            // Y)". An empty list gives "(1=1)", which stays valid inside a larger AND or OR.
            return "(" +
                   Predicates.Aggregate(new StringBuilder(),
                       (sb, p) => (sb.Length == 0 ? sb : sb.Append(seperator)).Append(p.GetSql(sqlGenerator, parameters)),
                       sb => { var s = sb.ToString(); return s.Length == 0 ? EmptyExpression : s; }) + ")";
        }
    }
    /// <summary>
    /// Defines a sort predicate.
    /// </summary>
    public class Sort : ISort
    {
        public string PropertyName { get; set; }
        public bool Ascending { get; set; }
    }
}
