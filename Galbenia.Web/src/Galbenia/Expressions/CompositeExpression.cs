using System;
using System.Collections.Generic;
using System.Text;

namespace Galbenia.Web.Script.Internal
{
	/// <summary>
	/// Text that mixes constant parts and ${...} parts; it evaluates to their texts joined.
	/// </summary>
	internal class CompositeExpression : Expression
	{
		private List<IExpression> expressions = new List<IExpression>();

		public IEnumerable<IExpression> Expressions
		{
			get { return expressions; }
		}

		public override string ExpressionText
		{
			get
			{
				StringBuilder text = new StringBuilder();
				foreach (IExpression expression in expressions)
					text.Append(expression.ExpressionText);
				return text.ToString();
			}
		}

		/// <summary>
		/// A null part adds nothing.
		/// </summary>
		public override object Evaluate(ScriptContext context)
		{
			StringBuilder text = new StringBuilder();
			foreach (IExpression expression in expressions)
				text.Append(expression.EvaluateAsString(context));
			return text.ToString();
		}

		/// <summary>
		/// Text without "${" gives a ConstantExpression and text that is one "${...}" gives that
		/// expression; for example "a${x}b" gives a composite of "a", ${x} and "b". A "}" inside a
		/// quoted literal does not end the expression. Null text gives null.
		/// </summary>
		public static IExpression Parse(string text, IExpressionFactory factory)
		{
			if (text == null)
				return null;
			int start = text.IndexOf("${", StringComparison.Ordinal);
			if (start < 0)
				return new ConstantExpression(text);

			CompositeExpression composite = new CompositeExpression();
			int position = 0;
			while (start >= 0)
			{
				int end = FindEnd(text, start + 2);
				if (end < 0)
					throw new ScriptException("表达式缺少结束符“}”：" + text.Substring(start));
				if (start > position)
					composite.expressions.Add(new ConstantExpression(text.Substring(position, start - position)));
				composite.expressions.Add(factory.CreateExpression(text.Substring(start + 2, end - start - 2)));
				position = end + 1;
				start = text.IndexOf("${", position, StringComparison.Ordinal);
			}
			if (position < text.Length)
				composite.expressions.Add(new ConstantExpression(text.Substring(position)));

			if (composite.expressions.Count == 1)
				return composite.expressions[0];
			return composite;
		}

		private static int FindEnd(string text, int index)
		{
			char quote = '\0';
			for (int i = index; i < text.Length; i++)
			{
				char c = text[i];
				if (quote != '\0')
				{
					if (c == '\\')
						i++;
					else if (c == quote)
						quote = '\0';
				}
				else if (c == '\'' || c == '"')
					quote = c;
				else if (c == '}')
					return i;
			}
			return -1;
		}
	}
}
