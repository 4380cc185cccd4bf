/*
 * Renders its child tags once against a single data object, acting as a one-row container.
 * RenderBody stores DataSource in the context as rowData before running the body, and the
 * IRowContainer members report row index 0 and that same object.
 */
namespace Galbenia.Web.Script.Content
{
    [ChildType(TypeName = "Control")]
    public class InstanceView : ContentControl, IRowContainer, IUpdatePanel, ICustomView
    {
        private object dataSource;
        public object DataSource { get { return dataSource; } set { dataSource = value; } }

        /// <summary>
        /// No client id is exposed when the view needs no client script, in step with
        /// GetScriptTypeName returning null.
        /// </summary>
        public override string ClientID
        {
            get
            {
                if (!NeedClientScript)
                    return null;
                return base.ClientID;
            }
        }

        protected override string GetScriptTypeName()
        {
            if (!NeedClientScript)
                return null;
            return "InstanceView";
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginDiv();
        }

        /// <summary>
        /// The body is written inside the div opened in BeginRender.
        /// </summary>
        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            RenderBody(writer);
            writer.WriteEndTag();
        }

        public string Width
        {
            get { return Style.WidthWithUnit; }
            set { Style.WidthWithUnit = value; }
        }

        object IRowContainer.CurRowIndex
        {
            get { return 0; }
        }

        object IRowContainer.CurRowData
        {
            get { return dataSource; }
        }

        /// <summary>
        /// Sets rowData before InvokeBody so the child tags read this view's object; any earlier
        /// context value under that key is overwritten.
        /// </summary>
        public void RenderBody(HtmlTextWriter writer)
        {
            this.context["rowData"] = new ContextRowData(dataSource);
            InvokeBody(writer);
        }
    }
}
