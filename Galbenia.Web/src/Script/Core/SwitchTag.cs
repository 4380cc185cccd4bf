/*
 * Evaluates On once and holds the result while its Case and Default children compare against it.
 * The flags for a matched case, fall-through and a seen Default live here and are shared by those
 * children.
 */
namespace Galbenia.Web.Script.Core
{
  public class SwitchTag : Tag
  {
    private IExpression on;
    private object value;
    private bool someCaseMatched = false;
    private bool fallingThru = false;
    private bool defaultEncountered = false;

    public override void DoTag(HtmlTextWriter writer)
    {
      // Reset on each run, so a Switch repeated inside a loop starts with no match, no
      // fall-through and no Default seen.
      defaultEncountered = false;
      someCaseMatched = false;
      fallingThru = false;

      if (on == null)
        throw new MissingAttributeException("On");

      value = on.Evaluate(context);

      InvokeBody(writer);
    }

    internal void CaseMatched()
    {
      someCaseMatched = true;
    }

    public IExpression On
    {
      get { return on; }
      set { on = value; }
    }

    internal object Value
    {
      get { return this.value; }
      set { this.value = value; }
    }

    internal bool HasSomeCaseMatched
    {
      get { return someCaseMatched; }
      set { someCaseMatched = value; }
    }

    internal bool IsFallingThru
    {
      get { return fallingThru; }
      set { fallingThru = value; }
    }

    internal bool HasDefaultEncountered
    {
      get { return defaultEncountered; }
      set { defaultEncountered = value; }
    }
  }
}
