/*
 * Doc tag that wraps its body in a div with the CSS class Answer.
 */
namespace Galbenia.Web.Script.Doc
{
    public class Answer : LiteralTag
    {
        protected override void Render(HtmlTextWriter writer)
        {
            writer.WriteBeginDiv();
            writer.WriteClassAttribute("Answer");
            InvokeBody(writer);
            writer.WriteEndTag();
        }
    }
}
