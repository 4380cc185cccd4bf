/*
 * Renders a flex layout container div whose CSS classes encode its direction, whether it has a
 * fixed size, and its visibility, and writes the tag body inside that div. Visible is held in its
 * own field and is also emitted as the Hided class. FlexColumn is the same container with vertical
 * direction set in its constructor.
 */
namespace Galbenia.Web.Script.UI
{
    [ChildType(TypeName = "Control")]
    public class FlexBlock : WebControl
    {
        private LayoutDirection _layoutDirection;
        public LayoutDirection LayoutDirection
        {
            get { return _layoutDirection; }
            set { _layoutDirection = value; }
        }

        public string Caption { get; set; }

        /// <summary>
        /// Width and Height read and write the inline style; any positive value also adds Flex0 in
        /// GetCssClass.
        /// </summary>
        public int Width
        {
            get { return this.Style.Width; }
            set { this.Style.Width = value; }
        }

        public int Height
        {
            get { return this.Style.Height; }
            set { this.Style.Height = value; }
        }

        private bool visible = true;

        public override bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                visible = value;
            }
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("caption", Caption);
        }

        /// <summary>
        /// Example: a Vert block with Height 100 and Visible false gets the classes FlexBlock vert
        /// Flex0 Hided.
        /// </summary>
        protected override string GetCssClass()
        {
            string result = _layoutDirection == LayoutDirection.Horz ? "FlexBlock" : "FlexBlock vert";
            if (Width > 0 || Height > 0)
            {
                result += " Flex0";
            }
            if (!visible)
            {
                result += " Hided";
            }
            return result;
        }

        protected override string GetScriptTypeName()
        {
            return "FlexBlock";
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginDiv();
        }

        /// <summary>
        /// The body is written after the base end step and before the closing tag, so it lands
        /// inside the div opened in BeginRender.
        /// </summary>
        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            InvokeBody(writer);
            writer.WriteEndTag();
        }
    }

    [ChildType(TypeName = "Control")]
    public class FlexColumn : FlexBlock
    {
        public FlexColumn()
        {
            LayoutDirection = LayoutDirection.Vert;
        }
    }
}
