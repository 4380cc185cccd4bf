/*
 * Translates one boolean lambda over T into SQL condition text by walking it with a
 * ConditionVisitor and returning its Condition() result.
 */
using System;
using System.Linq.Expressions;

namespace JalviTec.ORM.ContextExtensions.Common
{
    /// <summary>
    /// Lambda解释器,解释经Lambda封装的表达式树,将Lambda表达式转换为SQL语句
    /// </summary>
    internal class LambdaInterpreter
    {
        internal static String GetWhereByLambda<T>(Expression<Func<T, bool>> predicate)
        {
            var visitor = new ConditionVisitor();
            visitor.Visit(predicate);
            return visitor.Condition();
        }
    }
}
