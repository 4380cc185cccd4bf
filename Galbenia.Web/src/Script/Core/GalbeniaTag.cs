/*
 * Root tag that just runs its body and adds nothing else.
 */
namespace Galbenia.Web.Script.Core
{
  public class GalbeniaTag : Tag
  {
    public override void DoTag(HtmlTextWriter writer)
    {
      InvokeBody(writer);
    }
  }
}
