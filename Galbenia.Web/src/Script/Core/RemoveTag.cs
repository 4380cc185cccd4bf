/*
 * Evaluates Var as a string and removes the context variable of that name; a missing Var throws.
 */
namespace Galbenia.Web.Script.Core
{
  public class RemoveTag : Tag
  {
    private IExpression var;

    public IExpression Var
    {
      get { return var; }
      set { var = value; }
    }

    public override void DoTag(HtmlTextWriter writer)
    {
      if (var != null)
        context.RemoveVariable(var.EvaluateAsString(context));
      else
        throw new MissingAttributeException("Var");
    }
  }
}
