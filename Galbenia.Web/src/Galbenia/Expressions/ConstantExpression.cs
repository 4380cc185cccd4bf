/*
 * Wraps a fixed value as an expression that returns the value unchanged from Evaluate, whatever
 * the context.
 */
namespace Galbenia.Web.Script.Internal
{
	/// <summary>
	/// Text without ${...}: it evaluates to itself.
	/// </summary>
	internal class ConstantExpression : Expression
	{
		private object value;

		public ConstantExpression(object value)
		{
			this.value = value;
		}

		public object Value
		{
			get { return value; }
		}

		public override string ExpressionText
		{
			// A null value gives null text instead of throwing.
			get { return value == null ? null : value.ToString(); }
		}

		public override object Evaluate(ScriptContext context)
		{
			return value;
		}
	}
}
