/*
 * Re-evaluates Test before each pass and runs the body while it is true; a BreakException ends the
 * loop, and a missing Test throws.
 */
namespace Galbenia.Web.Script.Core
{
  public class WhileTag : Tag
	{
    private IExpression test;
    
    public override void DoTag(HtmlTextWriter writer)
    {
      if ( test != null )
      {
        try
        {
          while (test.EvaluateAsBool(context))
          {
            InvokeBody(writer);
          }
        }
        catch (BreakException)
        {}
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
