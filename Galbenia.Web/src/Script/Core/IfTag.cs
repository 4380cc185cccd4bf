/*
 * Runs its body only when Test is true; there is no else branch, and a missing Test throws
 * MissingAttributeException.
 */
namespace Galbenia.Web.Script.Core
{
  public class IfTag : Tag
	{
    private IExpression test;

		public override void DoTag( HtmlTextWriter writer )
		{
      if (test != null)
      {
        if (test.EvaluateAsBool(context))
        {
          InvokeBody(writer);
          return;
        }
      }
      else
      {
        throw new MissingAttributeException("Test");
      }
		}
    
    public IExpression Test
    {
      get { return test; }
      set { test = value; }
    }
	}
}
