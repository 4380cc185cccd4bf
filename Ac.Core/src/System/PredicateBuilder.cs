/*
 * Builds boolean lambda expressions that can be combined step by step into one filter. True suits
 * a chain of And, since true and x equals x, and False suits a chain of Or; each combiner reuses
 * the first expression's parameter and calls the second expression on it with Invoke.
 */
using System.Linq;
using System.Linq.Expressions;

namespace System
{

    public static class PredicateBuilder
    {
        /// <summary>
        /// 生成true的expression 后面就可以用来像sql一样拼接where条件了
        /// </summary>
        public static Expression<Func<T, bool>> True<T>()
        {
            return f => true;
        }

        public static Expression<Func<T, bool>> False<T>()
        {
            return f => false;
        }

        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> expr1,
                                                            Expression<Func<T, bool>> expr2)
        {
            // Invoke applies expr2 to expr1's parameter, so the result keeps one parameter and
            // both bodies test the same item.
            var invokedExpr = Expression.Invoke(expr2, expr1.Parameters.Cast<Expression>());
            // Expression.Or and Expression.And build the | and & nodes, which on bool give the
            // same result as || and && but evaluate both sides.
            return Expression.Lambda<Func<T, bool>>(Expression.Or(expr1.Body, invokedExpr), expr1.Parameters);
        }

        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> expr1,
                                                             Expression<Func<T, bool>> expr2)
        {
            var invokedExpr = Expression.Invoke(expr2, expr1.Parameters.Cast<Expression>());
            return Expression.Lambda<Func<T, bool>>(Expression.And(expr1.Body, invokedExpr), expr1.Parameters);
        }

        /// <summary>
        /// 将大型框架中的Func类型的泛型委托转为小型框架的Predicate委托
        /// </summary>
        public static Predicate<T> ConvertToPredicate<T>(this Func<T, bool> func)
        {
            // The Predicate wraps the same method as the Func, so both run the same code.
            return new Predicate<T>(func);
        }
    }
}
