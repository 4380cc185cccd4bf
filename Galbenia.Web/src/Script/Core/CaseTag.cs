/*
 * Runs its body when the enclosing SwitchTag's value equals its own Value, or when an earlier
 * matching Case or Default has set fall-through. It rejects a missing Value, use outside a Switch,
 * and any Case after a Default.
 */
using System;

namespace Galbenia.Web.Script.Core
{
  public class CaseTag : Tag
  {
    private IExpression value;
    private bool fallThru;

    public override void DoTag(HtmlTextWriter writer)
    {
      if (value == null)
        throw new MissingAttributeException("Value");

      SwitchTag switchTag = (SwitchTag)FindAncestorWithType(typeof(SwitchTag));
      if (switchTag == null)
        throw new ScriptTagException("This tag must be enclosed inside a <Switch> tag");

      // Default sets this flag when it runs, so a Case placed after it is an error.
      if (switchTag.HasDefaultEncountered)
        throw new ScriptTagException("<Default> should be the last tag within a <Switch>");

      // Matching uses the switch value's Equals, so a boxed 1 and the string "1" do not match.
      object val = value.Evaluate(context);

      //enter if clause if:
      //        - We are falling through (previous clause
      //          was true)
      //        - both values are null
      //        - value and not null and they are equal
      if (switchTag.IsFallingThru ||
          (switchTag.Value == null && val == null ||
           switchTag.Value != null && switchTag.Value.Equals(val)
          )
         )
      {
        switchTag.CaseMatched();
        // FallThru true makes the next Case or Default run whatever its value; false ends the
        // fall-through, though a later Case can still match by value.
        switchTag.IsFallingThru = fallThru;
        InvokeBody(writer);
      }
    }

    public IExpression Value
    {
      get { return value; }
      set { this.value = value; }
    }

    public bool FallThru
    {
      get { return fallThru; }
      set { fallThru = value; }
    }
  }
}
