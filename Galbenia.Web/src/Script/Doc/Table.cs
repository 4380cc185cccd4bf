namespace Galbenia.Web.Script.Doc
{
    /// <summary>
    /// Table of doc pages. RenderTag runs Render (opens the element, writes its attributes), EndRender
    /// (the style attribute), the body, AfterInvokeBody (content queued during the body), then closes
    /// the element. Tr and Td follow the same steps.
    /// </summary>
    public class Table : LiteralTag
    {
        private string style;

        public override void DoTag(HtmlTextWriter writer)
        {
            RenderTag(writer);
        }

        public void RenderTag(HtmlTextWriter writer)
        {
            Render(writer);
            EndRender(writer);
            InvokeBody(writer);
            AfterInvokeBody(writer);
            writer.WriteEndTag();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.WriteBeginTable();
        }

        protected virtual void EndRender(HtmlTextWriter writer)
        {
            writer.WriteStyleAttribute(style);
        }

        protected virtual void AfterInvokeBody(HtmlTextWriter writer)
        {
        }

        public string Style
        {
            get { return style; }
            set { style = value; }
        }

        public class Tr : Table
        {
            protected override void Render(HtmlTextWriter writer)
            {
                writer.WriteBeginTr();
            }
        }

        public class Td : Table
        {
            protected override void Render(HtmlTextWriter writer)
            {
                writer.WriteBeginTd();
            }
        }
    }
}
