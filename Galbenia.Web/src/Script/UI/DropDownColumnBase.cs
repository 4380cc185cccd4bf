/*
 * Exposes a drop-down column's list settings and, in InitScript, turns them into script properties
 * and a dropDown event. Items come from DataSource when it is set, otherwise from Items and
 * ListItems together, and the value and text field names are sent after that choice.
 */
using System.Web.UI.WebControls;
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
    public class DropDownColumnBase : Column, ITagWithListItems
    {
        /// <summary>
        /// Created up front and exposed without a setter, so callers fill this collection in place
        /// and it is never null.
        /// </summary>
        private ListItemCollection items = new ListItemCollection();
        private object dataSource;
        private string dataValueField;
        private string dataTextField;
        private string listItems;
        private DropDownStyle dropDownStyle;
        private string onDropDown;
        private object defaultValue;
        private string enabledField;

        /// <summary>
        /// Unlike the edit control, "items" is left out entirely when there is no source and no
        /// items, and user field names are then kept.
        /// </summary>
        protected override void InitScript()
        {
            base.InitScript();
            // DataSource wins over Items and ListItems; the ref arguments let ConvertDataSource
            // rewrite both field names before they are emitted below.
            if (dataSource != null)
                AddScriptProperty("items", Galbenia.Web.Script.UI.ListItemCollection.ConvertDataSource(dataSource, ref dataValueField, ref dataTextField));
            else if (items.Count > 0 || !string.IsNullOrEmpty(listItems))
            {
                // Both values match ListItemCollection.ValueField/TextField, the names
                // GetScriptItems output uses.
                dataValueField = "value"; dataTextField = "text";
                AddScriptProperty("items", Galbenia.Web.Script.UI.ListItemCollection.GetScriptItems(items, listItems));
            }
            // These must come after the items branch so the script receives the field names that
            // branch may have changed.
            AddScriptProperty("dataValueField", dataValueField);
            AddScriptProperty("dataTextField", dataTextField);
            AddScriptProperty("enabledField", enabledField);
            // DropDownStyle.DropDown is passed as the default value alongside the current style.
            AddScriptProperty("dropDownStyle", dropDownStyle, DropDownStyle.DropDown);
            AddScriptEvent("dropDown", onDropDown);
            AddScriptProperty("defaultValue", defaultValue);
        }

        public ListItemCollection Items { get { return items; } }

        public string ListItems { get { return listItems; } set { listItems = value; } }

        public string EnabledField { get { return enabledField; } set { enabledField = value; } }
        public object DataSource { get { return dataSource; } set { dataSource = value; } }
        public string DataValueField { get { return dataValueField; } set { dataValueField = value; } }
        public string DataTextField { get { return dataTextField; } set { dataTextField = value; } }
        public DropDownStyle DropDownStyle { get { return dropDownStyle; } set { dropDownStyle = value; } }
        public string OnDropDown { get { return onDropDown; } set { onDropDown = value; } }
        public object DefaultValue { get { return defaultValue; } set { defaultValue = value; } }
    }
}
