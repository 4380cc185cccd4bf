/*
 * Progress bar control rendered as a div around its body. InitScript sends maxValue (default 100),
 * value (default 0), showValue (default true) and text, matching the fields' initial values. Width
 * and Height read and write Style.
 */
using System.Web.UI;
using Galbenia;

namespace Galbenia.Web.Script.UI
{
    [ChildType( TypeName = "Control")]
    public class ProgressBar : WebControlEx
    {
        private int  _value;
        private int _maxValue = 100;
        private string _text;
        private bool _showValue = true;

      
        protected override string GetScriptTypeName()
        {
            return "ProgressBar";
        }

        protected override string GetCssClass()
        {
            return "ProgressBar";
        }

        protected override void InitScript()
        {
            base.InitScript();
           
            // No range check is applied, so Value 150 with MaxValue 100 is sent as 150 and 100.
            AddScriptProperty("maxValue", _maxValue, 100);
            AddScriptProperty("value", _value, 0);
            AddScriptProperty("showValue", _showValue, true);
            AddScriptProperty("text", _text);
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginDiv();
        }

        /// <summary>
        /// Body content is written after the base end output and before the closing tag, so it sits
        /// inside the div opened in BeginRender.
        /// </summary>
        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            InvokeBody(writer);
            writer.WriteEndTag();
        }

        /// <summary>
        /// Stored in Style rather than in a field, so it is not among the script properties sent by
        /// InitScript.
        /// </summary>
        public  int Width
        {
            get { return this.Style.Width; }
            set { this.Style.Width = value; }

        }

        public int Height
        {
            get { return this.Style.Height; }
            set { this.Style.Height = value; }
        }

        public int Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public int MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public bool ShowValue
        {
            get { return _showValue; }
            set { _showValue = value; }
        }
    }
}
