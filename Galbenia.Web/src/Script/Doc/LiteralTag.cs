namespace Galbenia.Web.Script.Doc
{
    /// <summary>
    /// A doc tag that writes its own markup in Render, body included.
    /// </summary>
    public abstract class LiteralTag : Tag
    {
        public override void DoTag(HtmlTextWriter writer)
        {
            Render(writer);
        }

        protected abstract void Render(HtmlTextWriter writer);

        /// <summary>
        /// The enclosing doc page: the nearest DocTag ancestor, else the root tag of the context.
        /// </summary>
        protected DocTag Doc
        {
            get { return (FindAncestorWithType(typeof(DocTag)) ?? context.RootTag) as DocTag; }
        }
    }
}
