/*
 * Renders an svg element with a nested use element pointing at the Icon value and gives it the
 * icon svg-icon class. Width and Height map to Style values with units, and OnClick is sent as the
 * click client event.
 */
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
    /// <summary>
    /// SVG 图标控件，通过 xlink:href="#IconCode" 嵌入图标
    /// </summary>
    [ChildType( TypeName = "Control")]
    public class SVGIcon : WebControl
    {

        protected override string GetCssClass()
        {
            return "icon svg-icon";
        }

        public string Width
        {
            get { return this.Style.WidthWithUnit; }
            set { this.Style.WidthWithUnit = value; }
        }

        public string Height
        {
            get { return this.Style.HeightWithUnit; }
            set { this.Style.HeightWithUnit = value; }
        }

        private string onClick;

        public string OnClick
        {
            get { return onClick; }
            set { onClick = value; }
        }

        private string icon;

        public string Icon
        {
            get { return icon; }
            set { icon = value; }
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginSvg();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {


            // The base end output is written before the use element, so the use element ends up
            // inside the svg opened in BeginRender.
            base.EndRender(writer);



            writer.WriteBeginUse();
            writer.WriteXHrefAttribute(Icon);
            //<use xlink:href="#in"></use> 
            writer.WriteEndTag();
            // Closes the svg; the preceding end tag closes the use element.
            writer.WriteEndTag();
        }
 
        protected override void InitScript()
        {
            base.InitScript();
            AddScriptEvent("click", onClick);
        }
    }
}
