/*
 * Runs its body when Test is true and no earlier branch of the enclosing Choose has run, then
 * marks that Choose. A missing Test just means this branch never runs; no exception is thrown.
 */
namespace Galbenia.Web.Script.Core
{
  public class WhenTag : Tag
	{
    private IExpression test;

    public override void DoTag(HtmlTextWriter writer)
    {
      ChooseTag chooseTag = (ChooseTag)FindAncestorWithType(typeof(ChooseTag));

      if (chooseTag == null)
        throw new ScriptTagException("This tag must be enclosed inside a <choose> tag");

      if (chooseTag.BlockEvaluated)
        return;

      if (test != null && test.EvaluateAsBool(this.context))
      {
        chooseTag.BlockEvaluated = true;
        InvokeBody(writer);
      }
    }

    public IExpression Test
    {
      get { return test; }
      set { test = value; }
    }
	}
}
