/*
 * List-based column that, after the list base setup, sends the value, text and source field names
 * and a header check box flag to the client.
 */
namespace Galbenia.Web.Script.UI
{
    public class CheckBoxListColumn : ListBaseCoumn
    {
        protected override string GetScriptTypeName()
        {
            return "CheckBoxListColumn";
        }

        protected override void InitScript()
        {
            base.InitScript();

            AddScriptProperty("dataValueField", DataValueField);
            AddScriptProperty("dataTextField", DataTextField);
            AddScriptProperty("dataSourceField", DataSourceField);

            // The default paired with the flag comes from Settings, the same setting
            // MultiSelectColumn uses.
            AddScriptProperty("showHeaderCheckBox", ShowHeaderCheckBox, Settings.GridMultiSelectColumnDefaultShowHeaderCheckBox); 
        }

        public string DataValueField { get; set; }
        public string DataTextField { get; set; }
        public string DataSourceField { get; set; }

        public bool ShowHeaderCheckBox { get; set; } 
    }
}
