/*
 * Holds the per-row markup of a ListView or FloatView.
 */
namespace Galbenia.Web.Script.Content
{
    [ChildType(TypeName = "Control")]
    public class ListTemplate : ContentTag
    {
        private string evenRowCssClass;

        /// <summary>
        /// Handling the tag only registers this template with its parent, which must be a ListView,
        /// a subclass of it, or a FloatView; otherwise a ScriptTagException is thrown. The body is
        /// rendered later, once per row, when the parent calls RenderTag.
        /// </summary>
        public override void DoTag(HtmlTextWriter writer)
        {
            if (this.parent == null || !typeof(ListView).IsAssignableFrom(this.parent.GetType()) && !(this.parent is FloatView))
                throw new ScriptTagException("请把 <ListTemplate> 标签放到 <ListView>或<FloatView> 标签内");

            if (this.parent is ListView)
                (this.parent as ListView).SetTemplate(this);
            else
                (this.parent as FloatView).SetTemplate(this);
        }

        protected override void DoRender(HtmlTextWriter writer)
        {
            InvokeBody(writer);
        }

        /// <summary>
        /// ListView passes this, together with CssClass, to GetRowCssClass when choosing each row's
        /// class.
        /// </summary>
        public string EvenRowCssClass
        {
            get { return evenRowCssClass; }
            set { evenRowCssClass = value; }
        }
    }
}
