/*
 * A hidden input that renders only its id, type and text value. Its InitScript does not call the
 * base, so it sends a fixed, shorter set of script properties than the other edits.
 */
namespace Galbenia.Web.Script.UI
{
    /// <summary>
    /// 隐藏框
    /// </summary>
    public class HiddenField : Input
    {
        private object value;
        public HiddenField()
        {
            // Turning off layout makes DoTag render the field directly even inside a layout group.
            SupportsLayout = false;
        }
        protected override void Render(HtmlTextWriter writer)
        {
            writer.WriteIdAttribute(ClientID);
            writer.WriteTypeAttribute(GetInputTypeName());
            writer.WriteValueAttribute(Text);
        }

        protected override string GetInputTypeName()
        {
            return "hidden";
        }

        protected override string GetScriptTypeName()
        {
            return "HiddenField";
        }

        protected override void InitScript()
        {
            AddScriptProperty("tag", Tag);
            AddScriptProperty("dataField", DataField);
            AddScriptProperty("reportField", ReportField);
            AddScriptProperty("reportVisible", ReportVisible, true);
            AddScriptProperty("text", Text);
            // Value is an object, so only null is skipped. reportVisible is omitted while it is
            // true.
            AddScriptProperty("value", value);
        }

        public object Value 
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
