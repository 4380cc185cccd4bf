/*
 * Writes a link for doc pages. Render opens the anchor, sets href, target, title and class from
 * the five properties, writes Text when it is set, renders the body inside the element and then
 * closes it.
 */
namespace Galbenia.Web.Script.Doc
{
    /// <summary>
    /// Link tag: an &lt;a&gt; with its text followed by the body.
    /// </summary>
    public class A : LiteralTag
    {
        private string href;
        private string target;
        private string text;
        private string hint;
        private string cssClass;

        protected override void Render(HtmlTextWriter writer)
        {
            writer.WriteBeginA();
            writer.WriteHrefAttribute(href);
            writer.WriteAttribute("target", target);
            writer.WriteTitleAttribute(hint);
            writer.WriteClassAttribute(cssClass);
            // A null Text writes nothing, so a link can take all of its content from the body.
            if (text != null)
            {
                writer.WriteText(text);
            }
            // The body is rendered before WriteEndTag, so nested tags end up inside the link.
            InvokeBody(writer);
            writer.WriteEndTag();
        }

        public string Href
        {
            get { return href; }
            set { href = value; }
        }

        public string Target
        {
            get { return target; }
            set { target = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public string Hint
        {
            get { return hint; }
            set { hint = value; }
        }

        public string CssClass
        {
            get { return cssClass; }
            set { cssClass = value; }
        }
    }
}
