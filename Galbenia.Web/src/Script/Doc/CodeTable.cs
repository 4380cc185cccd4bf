using System.Collections.Generic;

namespace Galbenia.Web.Script.Doc
{
    /// <summary>
    /// Table tag that collects CodeRow children and renders them after its own body, striping
    /// backgrounds by position. Header rows render during the body and set HasHeader.
    /// </summary>
    public class CodeTable : Table
    {
        private List<CodeRow> rows = new List<CodeRow>();
        private bool hasHeader;

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            writer.WriteTableAttribute(0, 1, 3);
            writer.WriteAttribute("bgcolor", "#b0c7ec");
        }

        protected override void AfterInvokeBody(HtmlTextWriter writer)
        {
            base.AfterInvokeBody(writer);
            // With a header, stripes start with #ffffff, so rows 0, 1, 2 get #ffffff, #f7fafd,
            // #ffffff; without one they start with #f7fafd.
            string bg1 = hasHeader ? "#ffffff" : "#f7fafd";
            string bg2 = hasHeader ? "#f7fafd" : "#ffffff";

            for (int i = 0; i < rows.Count; i++)
            {
                rows[i].BgColor = (i % 2 == 0) ? bg1 : bg2;
                rows[i].RenderTag(writer);
            }
        }

        internal bool HasHeader
        {
            get { return hasHeader; }
            set { hasHeader = value; }
        }

        internal void AddRow(CodeRow row)
        {
            rows.Add(row);
        }
    }
}
