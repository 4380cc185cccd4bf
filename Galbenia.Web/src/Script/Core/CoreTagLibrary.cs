/*
 * Registers the core script tags under explicit names: the root Galbenia tag, Include, variable
 * Set and Remove, the If, For, ForEach, While and Break flow tags, the Choose/When/Otherwise and
 * Switch/Case/Default groups, and MakeSkin.
 */
using Galbenia.Web.Script.Core;

namespace Galbenia.Web.Script.Core
{
  public class CoreTagLibrary : TagLibrary
  {
    public CoreTagLibrary()
      : base()
    {
      RegisterTag("Galbenia", typeof(GalbeniaTag));
      RegisterTag("Include", typeof(IncludeTag));

      RegisterTag("Set", typeof(SetTag));
      RegisterTag("Remove", typeof(RemoveTag));

      RegisterTag("If", typeof(IfTag));
      RegisterTag("For", typeof(ForTag));
      RegisterTag("ForEach", typeof(ForEachTag));
      RegisterTag("While", typeof(WhileTag));
      RegisterTag("Break", typeof(BreakTag));

      RegisterTag("Choose", typeof(ChooseTag));
      RegisterTag("When", typeof(WhenTag));
      RegisterTag("Otherwise", typeof(OtherwiseTag));
      RegisterTag("Switch", typeof(SwitchTag));
      RegisterTag("Case", typeof(CaseTag));
      RegisterTag("Default", typeof(DefaultTag));

      RegisterTag("MakeSkin", typeof(MakeSkin));
    }
  }
}
