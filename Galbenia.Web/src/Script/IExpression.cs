/*
 * Script expression evaluated against a ScriptContext as an object, string, bool, enumerator or
 * recursively, plus an internal factory that creates expressions from text.
 */
using System;

namespace Galbenia.Web.Script
{
	public interface IExpression
	{
		string ExpressionText { get; } 
		Object Evaluate(ScriptContext context);
		String EvaluateAsString(ScriptContext context);
		Boolean EvaluateAsBool(ScriptContext context);
		System.Collections.IEnumerator EvaluateAsEnumerator(ScriptContext context);
		Object EvaluateRecurse(ScriptContext context);
	}

	internal interface IExpressionFactory
	{
		IExpression CreateExpression(string text);
	}
}
