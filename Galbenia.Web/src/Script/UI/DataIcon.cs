/*
 * Renders an icon as a div and gives it a "DataIcon" client object. The div can be wrapped in an
 * aligning div, and its width and height are kept on the control's style.
 */
namespace Galbenia.Web.Script.UI
{
    public class DataIcon : CustomControl
    {
        private HAlign _hAlign;

        protected override string GetScriptTypeName()
        {
            return "DataIcon";
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            // The outer div is opened only for a non-None alignment, and EndRender closes it under
            // the same test.
            if (HAlign != HAlign.None)
            {
                writer.WriteBeginDiv();
                writer.WriteStyleAttribute("text-align:" + HtmlTextWriter.HAlignToString(HAlign, true));
            }

            writer.WriteBeginDiv();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {

            // The inner icon div is closed first, then the aligning wrapper if one was opened.
            base.EndRender(writer);
            writer.WriteEndTag();

            if (HAlign != HAlign.None)
            {
                writer.WriteEndTag();
            }
        }

        /// <summary>
        /// 对齐方式
        /// </summary>
        public HAlign HAlign
        {
            get { return _hAlign; }
            set { _hAlign = value; }
        }

        /// <summary>
        /// 宽
        /// </summary>
        public int Width
        {
            get { return Style.Width; } set { Style.Width = value; }
        }

        /// <summary>
        /// 高
        /// </summary>
        public int Height
        {
            get { return Style.Height; } set { Style.Height = value; }
        }

        protected override void InitScript()
        {
            base.InitScript();
        }
    }
}
