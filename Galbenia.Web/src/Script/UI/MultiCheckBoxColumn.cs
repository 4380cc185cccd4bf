/*
 * MultiSelectColumn variant with client type MultiCheckBoxColumn that also sends the textField
 * name after the whole multi-select setup.
 */
namespace  Galbenia.Web.Script.UI
{
    public class MultiCheckBoxColumn: MultiSelectColumn
    {
        private string textField;
        protected override string GetScriptTypeName()
        {
            return "MultiCheckBoxColumn";
        }

        protected override void InitScript()
        {
           base.InitScript(); 
           AddScriptProperty("textField", TextField,false);
        }

        public string TextField
        {
            get { return textField; }
            set { textField = value; }
        }
    }
}
