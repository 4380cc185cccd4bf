/*
 * Content control base plus a CssClass string, stored and returned unchanged.
 */
namespace Galbenia.Web.Script.Content
{
  public class ContentControl : ContentControlBase
  {
    private string cssClass;

    public string CssClass
    {
      get { return this.cssClass; }
      set { this.cssClass = value; }
    }
  }
}
