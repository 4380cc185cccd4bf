/*
 * Base class for script expressions. Subclasses supply Evaluate and ExpressionText, and the
 * helpers here turn the result into a string, a bool or an enumerator. Each helper first calls
 * EvaluateRecurse, so a result that is itself an IExpression is evaluated again until a plain
 * value comes out.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Galbenia.Web.Script.Internal
{
	/// <summary>
	/// Expression represents a sub-expression of a composite expression.  
	/// </summary>
	internal abstract class Expression : IExpression
	{
		public abstract object Evaluate(ScriptContext context);

		public abstract string ExpressionText { get; }

		public virtual string EvaluateAsString(ScriptContext context)
		{
			object value = EvaluateRecurse(context);
			if (value != null)
				return value.ToString();
			return null;
		}

		/// <summary>
		/// If Evaluate returns another IExpression, that expression's EvaluateRecurse runs with the
		/// same context, so a chain of any depth yields the first value that is not an expression.
		/// </summary>
		public object EvaluateRecurse(ScriptContext context)
		{
			object value = Evaluate(context);
			if (value is IExpression)
				return ((IExpression)value).EvaluateRecurse(context);
			return value;
		}

		public bool EvaluateAsBool(ScriptContext context)
		{
			object value = EvaluateRecurse(context);
			if (value is bool)
			{
				return (bool)value;
			}
			if (value is string)
			{
				string s = (string)value;
				// Only the strings true, 1, yes and on count as true, ignoring case. So "Yes"
				// gives true, while "2", " true" with a leading space, a boxed int 1 and null all
				// give false.
				return s.Equals("true", StringComparison.OrdinalIgnoreCase)
					|| s.Equals("1", StringComparison.OrdinalIgnoreCase)
					|| s.Equals("yes", StringComparison.OrdinalIgnoreCase)
					|| s.Equals("on", StringComparison.OrdinalIgnoreCase);
			}
			return false;
		}

		public virtual IEnumerator EvaluateAsEnumerator(ScriptContext context)
		{
			object value = EvaluateRecurse(context);
			if (value == null)
				return new Galbenia.Collections.EmptyEnumerator();
			// A string is treated as a comma-separated list and each item is trimmed, so "a, b"
			// yields "a" and then "b". A string is also IEnumerable, so this test has to come
			// before the IEnumerable test.
			if (value is string)
				return Galbenia.Common.StringUtils.TrimAll(((string)value).Split(',')).GetEnumerator();
			if (value is IEnumerable)
				return ((IEnumerable)value).GetEnumerator();
			if (value is IEnumerator)
				return (IEnumerator)value;
			return new Galbenia.Collections.SingletonEnumerator(value);
		}
	}
}
