using Galbenia.Expressions;

namespace Galbenia.Web.Script.Internal
{
	/// <summary>
	/// A ${...} expression. Names are looked up as ScriptContext variables, so they include the
	/// built-ins Request, Session, Application, Server and Context.
	/// </summary>
	internal class GalbeniaExpression : Expression
	{
		private ExpressionBase expression;

		public GalbeniaExpression(ExpressionBase expression)
		{
			this.expression = expression;
		}

		/// <summary>
		/// The text with its delimiters, for example "${a.b}".
		/// </summary>
		public override string ExpressionText
		{
			get { return "${" + expression.Text + "}"; }
		}

		public override object Evaluate(ScriptContext context)
		{
			return expression.Evaluate(name => context[name]);
		}

		public override string ToString()
		{
			return ExpressionText;
		}
	}
}
