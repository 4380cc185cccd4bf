/*
 * Separator tags. Br writes a line break. HR draws a rule as an empty, full-width, float-clearing
 * div with zero height and a one-pixel solid top border in Color, which defaults to light grey.
 */
using System.Web;
using System.Web.UI;
using Galbenia.Web.Html;

namespace Galbenia.Web.Script.Content
{
    public class Br : ContentTag
    {
        protected override void DoRender(HtmlTextWriter writer)
        {
            writer.WriteBr();
        }
    }

    public class HR : ContentTag
    {
        private string color = "#d4d4d4";

        protected override void DoRender(HtmlTextWriter writer)
        {
            writer.WriteBeginDiv();
            writer.WriteClassAttribute(CssClass);

            // AdditionalValue is replaced on every render. It is set before Style.Value is read on
            // the next line, so the border styling is included in the written style attribute.
            Style.AdditionalValue = "clear:both; width:100%; font-size:0px; line-height:0px; height:0px; border-top-width:1px; border-top-style:solid; border-color:" + color;

            writer.WriteStyleAttribute(Style.Value);
            writer.WriteEndInlineTag();
        }

        public string Color
        {
            get { return color; }
            set { color = value; }
        }

    }
}
