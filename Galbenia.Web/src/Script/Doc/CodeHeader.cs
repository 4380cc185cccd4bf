/*
 * Header row of a CodeTable. It renders inline with a fixed background and bold style, and sets
 * HasHeader, which swaps the stripe order of the body rows.
 */
namespace Galbenia.Web.Script.Doc
{
    public class CodeHeader : CodeRowBase
    {
        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            writer.WriteAttribute("bgcolor", "#ebf0fa");
            Table.HasHeader = true;
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            // Set here, before the base end rendering runs.
            Style = "font-weight:bold";
            base.EndRender(writer);
        }
    }
}
