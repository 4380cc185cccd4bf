/*
 * Runs the script at Url into the same writer, passing the current context; a null Url throws.
 */
using Galbenia.Web.Script.Internal;

namespace Galbenia.Web.Script.Core
{
  public class IncludeTag : Tag
  {
    private string url;

    public override void DoTag(HtmlTextWriter writer)
    {
      if (url == null)
        throw new MissingAttributeException("Url");

      context.RunScript(url, writer);
    }

    public string Url
    {
      get { return url; }
      set { url = value; }
    }
  }
}
