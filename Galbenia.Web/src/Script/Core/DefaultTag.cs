/*
 * Runs its body when no Case of the enclosing Switch has matched, or when the previous branch
 * falls through. It marks the Switch, so a second Default or any later Case throws.
 */
namespace Galbenia.Web.Script.Core
{
  public class DefaultTag : Tag
  {
    private bool fallThru;

    public override void DoTag(HtmlTextWriter writer)
    {
      SwitchTag switchTag = (SwitchTag)FindAncestorWithType(typeof(SwitchTag));
      if (switchTag == null)
        throw new ScriptTagException("This tag must be enclosed inside a <Switch> tag");

      if (switchTag.HasDefaultEncountered)
        throw new ScriptTagException("Only one <Default> tag is allowed per <Switch>.");

      switchTag.HasDefaultEncountered = true;

      // CaseMatched is recorded here too, which keeps HasSomeCaseMatched true after Default runs.
      if (switchTag.IsFallingThru || !switchTag.HasSomeCaseMatched)
      {
        switchTag.CaseMatched();
        switchTag.IsFallingThru = fallThru;
        InvokeBody(writer);
      }
    }

    public bool FallThru
    {
      get { return fallThru; }
      set { fallThru = value; }
    }
  }
}
