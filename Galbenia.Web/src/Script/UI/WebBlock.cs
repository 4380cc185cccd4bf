/*
 * Block controls rendered as a div. On EndRender, WebBlock sets its style to absolute at
 * -10000,-10000 and not hidden, writes the base end output, then writes the body and closes the
 * div; Width and Height map to Style with units. PopupBlock adds a hide event, InnerBlock adds a
 * CSS class, and HintBlock adds for and wait; PopupBlock and HintBlock turn off layout support.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Galbenia.Web.Script.UI
{
    public class
        WebBlock : WebControl
    {
        public string Width
        {
            get { return  this.Style.WidthWithUnit   ; }
            set { this.Style.WidthWithUnit  = value; }

        }

        public string Height
        {
            get { return  this.Style.HeightWithUnit  ; }
            set { this.Style.HeightWithUnit = value; }
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
             
            writer.WriteBeginDiv();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            // Runs before base.EndRender, so Style already holds the offscreen position when the
            // base end output is produced.
            WriteStyle();
            base.EndRender(writer);

             
            InvokeBody(writer);
            writer.WriteEndTag();
        }

        /// <summary>
        /// Virtual so that subclasses can place the block differently. None of the three subclasses
        /// shown override it, so all of them start far to the top-left with Hidden false.
        /// </summary>
        protected virtual void WriteStyle()
        {
            this.Style.Position = "absolute";
            this.Style.Left = -10000;
            this.Style.Top = -10000;
            this.Style.Hidden = false;
        }
    }
    

    [ChildType( TypeName = "Control")]
    public class PopupBlock : WebBlock
    {
        public PopupBlock()
        {

            SupportsLayout = false;
        }

        protected override string GetScriptTypeName()
        {
            return "PopupBlock";
        }

        private string _onHide;

        public string OnHide
        {
            get { return _onHide; }
            set { _onHide = value; }
        }

        protected override void InitScript()
        {
            base.InitScript();
            // The handler string goes out as the hide client event after the WebBlock setup.
            AddScriptEvent("hide", _onHide);
        }
    }

    [ChildType( TypeName = "Control")]
    public  class InnerBlock:WebBlock
    { 
    
        protected override string GetScriptTypeName()
        {
            return "InnerBlock";
        } 
        protected override string GetCssClass()
        {
            return "InnerBlock";
        }
    }


    [ChildType( TypeName = "Control")]
    public class HintBlock : WebBlock
    {
        public HintBlock()
        {
             
            SupportsLayout = false;
        }
         
        protected override string GetScriptTypeName()
        {
            return "HintBlock";
        }
         
        protected override string GetCssClass()
        {
            return "HintBlock";
        }

        private string _for;
        public string For
        {
            get { return _for; }
            set { _for = value; }
        }

        
        private string _wait;
        public string Wait
        {
            get { return _wait; }
            set { _wait = value; }
        }

        protected override void InitScript()
        {
            base.InitScript();
            // Both values are sent as strings; Wait is not parsed or checked here.
            AddScriptProperty("for", _for);
            AddScriptProperty("wait", _wait);
        }
    }

}
