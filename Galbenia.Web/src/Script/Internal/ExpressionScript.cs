namespace Galbenia.Web.Script.Internal
{
    /// <summary>
    /// An expression script evaluates an expression and outputs it to an HTML output writer
    /// </summary>
    internal class ExpressionScript : IScript
	{
		private IExpression expression;

		public ExpressionScript(IExpression expression)
		{
			this.expression = expression;
		}

		public override string ToString()
		{
			return base.ToString() + "[expression=" + expression + "]";
		}

		public IScript Compile()
		{
			return this;
		}

		/// <summary>
		/// Evaluate is called once and not recursively, so a nested expression result is written
		/// through its ToString.
		/// </summary>
		public void Run(ScriptContext context, HtmlTextWriter writer)
		{
			object value = expression.Evaluate(context);
			// we can't output result if its null
			if (value != null)
				writer.WriteText(value.ToString());
		}
	}
}
