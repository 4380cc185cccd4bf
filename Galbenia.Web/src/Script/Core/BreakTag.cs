/*
 * Ends the nearest enclosing loop by throwing BreakException, which ForEachTag, ForTag and
 * WhileTag catch. Without Test it always breaks. When Var is set, the result is stored there as
 * the string "True" or "False" before any throw.
 */
namespace Galbenia.Web.Script.Core
{
  public class BreakTag : Tag
  {
    private IExpression test;
    private string var;

    public override void DoTag(HtmlTextWriter writer)
    {
      bool match = false;

      if (test == null || test.EvaluateAsBool(context))
      {
        match = true;
      }

      if (var != null)
      {
        context[var] = match.ToString();
      }

      if (match)
      {
        throw new BreakException();
      }
    }

    public IExpression Test
    {
      get { return test; }
      set { test = value; }
    }

    public string Var
    {
      get { return var; }
      set { var = value; }
    }
  }
}
