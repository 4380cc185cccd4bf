/*
 * Writes one condition on a column of entity T as SQL text. Each value goes into the shared
 * parameters, and the generated parameter name is placed in the text. Not flips the null and list
 * forms.
 */
using System;
using System.Collections;
using System.Linq;

namespace JalviTec.ORM.DapperExtensions
{
    /// <summary>
    /// Compares a column with a value: a null value tests IS NULL, and a list (with Eq only) gives
    /// IN.
    /// </summary>
    public class FieldPredicate<T> : ComparePredicate, IFieldPredicate where T : class
    {
        public object Value { get; set; }

        public override string GetSql(IORMContext ormContext, SqlParameters parameters)
        {
            string columnName = GetColumnName(typeof(T), ormContext, PropertyName);
            if (Value == null)
            {
                return String.Format("({0} IS {1}NULL)", columnName, Not ? "NOT " : String.Empty);
            }
            // A string is also IEnumerable, so it is excluded here and compared as a single value.
            if (Value is IEnumerable && !(Value is string))
            {
                if (Operator != Operator.Eq)
                {
                    throw new ArgumentException("Operator must be set to Eq for Enumerable types");
                }
                // Each element gets its own parameter, numbered by the parameter count.
                // String.Join enumerates in order, so two elements on Id with no earlier
                // parameters get the suffixes Id_0 and Id_1.
                var names = ((IEnumerable)Value).Cast<object>().Select(value => ReflectionHelper.SetParameterName(parameters, PropertyName, value));
                return String.Format("({0} {1}IN ({2}))", columnName, Not ? "NOT " : String.Empty, String.Join(", ", names));
            }
            return String.Format("({0} {1} {2})", columnName, GetOperatorString(), ReflectionHelper.SetParameterName(parameters, PropertyName, Value));
        }
    }
}
