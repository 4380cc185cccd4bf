/*
 * Clears BlockEvaluated before running its body, so on every run the When and Otherwise children
 * pick at most one branch.
 */
namespace Galbenia.Web.Script.Core
{
  public class ChooseTag : Tag
	{
    private bool blockEvaluated = false;

    public override void DoTag( HtmlTextWriter writer )
    {
      BlockEvaluated = false;
      InvokeBody(writer);
    }

    internal bool BlockEvaluated
    {
      get { return blockEvaluated; }
      set { blockEvaluated = value; }
    }
	}
}
