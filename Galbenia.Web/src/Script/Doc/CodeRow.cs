/*
 * Body row of a CodeTable whose output is deferred. The table sets BgColor by position and renders
 * the row after its own body.
 */
namespace Galbenia.Web.Script.Doc
{
    public class CodeRow : CodeRowBase
    {
        internal const string BgColor1 = "#f7fafd";
        internal const string BgColor2 = "#ffffff";

        private string bgColor = BgColor1;

        /// <summary>
        /// Writes nothing at this point; the row is only queued, and CodeTable.AfterInvokeBody
        /// renders it later.
        /// </summary>
        public override void DoTag(HtmlTextWriter writer)
        {
            Table.AddRow(this);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            writer.WriteAttribute("bgcolor",bgColor);
        }

        public string BgColor
        {
            get
            {
                return bgColor;
            }
            set
            {
                bgColor = value;
            }
        }
    }
}
