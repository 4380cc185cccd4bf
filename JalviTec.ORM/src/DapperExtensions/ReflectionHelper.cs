using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace JalviTec.ORM.DapperExtensions
{
    public static class ReflectionHelper
    {
        /// <summary>
        /// The member of x =&gt; x.Property, also through a conversion to object; null for any other
        /// body.
        /// </summary>
        public static MemberInfo GetProperty(LambdaExpression lambda)
        {
            Expression expression = lambda.Body;
            while (expression.NodeType == ExpressionType.Convert)
            {
                expression = ((UnaryExpression)expression).Operand;
            }
            return (expression as MemberExpression)?.Member;
        }

        /// <summary>
        /// An IPredicate as it is; any other object, such as new { Name = "a", Age = 3 }, gives an Eq
        /// FieldPredicate on T for each of its properties, joined with AND.
        /// </summary>
        public static IPredicate GetPredicate<T>(object predicate) where T : class
        {
            if (predicate is IPredicate wherePredicate)
            {
                return wherePredicate;
            }
            var predicates = predicate.GetType().GetProperties()
                .Select(property => (IPredicate)new FieldPredicate<T> { PropertyName = property.Name, Operator = Operator.Eq, Value = property.GetValue(predicate) })
                .ToList();
            return predicates.Count == 1 ? predicates[0] : new PredicateGroup { Operator = GroupOperator.And, Predicates = predicates };
        }

        /// <summary>
        /// Adds the value as @Property_n, n being the number of parameters so far, and returns that
        /// name for the SQL text.
        /// </summary>
        public static string SetParameterName(SqlParameters parameters, string parameterName, object value)
        {
            var name = string.Format("{0}{1}_{2}", ConstDefine.SqlServerParameterKeyWord, parameterName, parameters.Count());
            parameters.Add(name, value);
            return name;
        }
    }
}
