/*
 * Renders a div-based block whose visibility, border and size live on its Style object. It asks
 * for a client-side "Block" script object only when a click handler, a label or the base class
 * needs script. That same script need decides whether the tag is emitted at all and which script
 * type name is returned.
 */
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
    public class BlockBase : WebControl
    {
        /// <summary>
        /// Hidden, Width and Height store nothing locally. They read and write the Style object, so
        /// each assignment changes the rendered style directly.
        /// </summary>
        public bool Hidden
        {
            get
            {
                return Style.Hidden;
            }
            set
            {
                Style.Hidden = value;
            }
        }

        private bool showBorder;
        public bool ShowBorder
        {
            get { return showBorder; }
            set { showBorder = value; }
        }

        public string Width
        {
            get { return Style.WidthWithUnit; }
            set { Style.WidthWithUnit = value; }
        }

        public string Height
        {
            get { return Style.HeightWithUnit; }
            set { Style.HeightWithUnit = value; }
        }

        public bool MustVisible { get; set; }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginDiv();

            // CssClass itself is overwritten with the joined value, so the Border class stays on
            // the control after this render.
            if (ShowBorder)
            {
                CssClass = Galbenia.Web.Html.HtmlUtils.JoinCssClass("Border", CssClass);
            }
        }

        public override void DoTag(HtmlTextWriter writer)
        {
            // A block that is not Visible is still emitted when it needs client script or
            // MustVisible is set; otherwise nothing is written.
            if (Visible || NeedClientScript || MustVisible)
            {
                base.DoTag(writer);
            }
        }


        protected override string GetScriptTypeName()
        {
            // Uses the same NeedClientScript test as DoTag, so a block with no handler, no label
            // and no base need gets a null script type.
            if (!NeedClientScript) return null;
            return "Block";
        }

        private string onClick;
        public string OnClick
        {
            get { return onClick; }
            set { onClick = value; }
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptEvent("click", onClick);
        }

        internal bool NeedClientScript
        {
            get
            {
                return !string.IsNullOrEmpty(onClick) || !string.IsNullOrEmpty(Label) || base.NeedClientScript;
            }
        }
    }
}
