/*
 * Runs its body only if no earlier When in the enclosing Choose has run, then marks the Choose so
 * that any later branch is skipped.
 */
namespace Galbenia.Web.Script.Core
{
  public class OtherwiseTag : Tag
	{
    public override void DoTag( HtmlTextWriter writer )
    {
      ChooseTag chooseTag = (ChooseTag)FindAncestorWithType(typeof(ChooseTag));

      if (chooseTag == null)
        throw new ScriptTagException("This tag must be enclosed inside a <choose> tag");

      if (chooseTag.BlockEvaluated)
        return;

      chooseTag.BlockEvaluated = true;
      InvokeBody(writer);
    }
	}
}
