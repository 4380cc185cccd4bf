/*
 * Renders a checkbox input inside a div styled ChkBoxStyle for use in a ListView template, and
 * hands its change handler to a "DataCheckBox" client object.
 */
using Galbenia.Web.Script;

namespace Galbenia.Web.Script.UI
{
    /// <summary>
    /// 数据CheckBox
    /// </summary>
    public class DataCheckBox : DataControl
    {
        protected override string GetScriptTypeName()
        {
            return "DataCheckBox";
        }

        private string _onChange;

        public string OnChange
        {
            get { return _onChange; }
            set { _onChange = value; }
        }

        public override void RegisterInitScript(HtmlTextWriter writer)
        {
            // base.RegisterInitScript runs InitScript for data controls, so the change event is
            // added to the same script parameters afterwards.
            base.RegisterInitScript(writer);
            AddScriptEvent("change", OnChange);
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            writer.WriteBeginDiv();
            writer.WriteClassAttribute("ChkBoxStyle");

            writer.WriteBeginInput();
            writer.WriteTypeAttribute("checkbox");
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            // The two end tags close the input first and then the wrapping div opened in
            // BeginRender.
            base.EndRender(writer);

            writer.WriteEndTag();
            writer.WriteEndTag();
        }
    }
}
