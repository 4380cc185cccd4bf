namespace Galbenia.Web.Script.Internal
{
	/// <summary>
	/// Makes a GalbeniaExpression from the text between "${" and "}".
	/// </summary>
	internal class GalbeniaExpressionFactory : IExpressionFactory
	{
		public IExpression CreateExpression(string text)
		{
			return new GalbeniaExpression(new Galbenia.Expressions.ExpressionBase(text));
		}
	}
}
