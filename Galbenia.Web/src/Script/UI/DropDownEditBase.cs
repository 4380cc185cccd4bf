/*
 * Shared base for drop-down editors: it holds the list configuration and, when script is
 * initialised, turns it into an items array plus field names, selection, value and display
 * settings for the client. Items come either from a data source, converted by
 * ListItemCollection.ConvertDataSource, or from nested ListItem tags merged with the
 * comma-separated ListItems string. Nested ListItem tags add themselves to Items through the
 * ITagWithListItems interface, and the tag body is invoked after the base end render.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Galbenia.Web.Script.UI
{
    public class DropDownEditBase : ButtonEditBase, ITagWithListItems
    {
        public DropDownEditBase()
        {
        }

        private ListItemCollection items = new ListItemCollection();
        /// <summary>
        /// -1 stands for no selection and is the value passed with SelectedIndex when the property
        /// is added to the script.
        /// </summary>
        private int selectedIndex = -1;
        private object dataSource;
        private string listItems;
        private string dataValueField;
        private string dataTextField;
        private int dropDownRows = 10;
        /// <summary>
        /// The initial style is read from Settings when the instance is created, not taken from a
        /// constant.
        /// </summary>
        private DropDownStyle dropDownStyle = Settings.DropDownStyle;
        private string onDropDown;
        private object value;
        /// <summary>
        /// An enum with a Default member, not System.ValueType.
        /// </summary>
        private ValueType valueType;
        private string _enabledField;
        private string _visibleField;

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            // Invoking the body here lets nested tags such as ListItem execute; each ListItem
            // appends itself to Items.
            InvokeBody(writer);
        }

        protected override void InitScript()
        {
            base.InitScript();

            // A data source takes precedence, so Items and ListItems are ignored.
            // ConvertDataSource may rewrite dataValueField and dataTextField through its ref
            // parameters, so the field names emitted below reflect the conversion.
            if (dataSource != null)
                AddScriptProperty("items", ListItemCollection.ConvertDataSource(dataSource, ref dataValueField, ref dataTextField));
            else
            {
                // Nested tag items come first, followed by the entries parsed from the ListItems
                // string.
                var itemsArray = ListItemCollection.GetScriptItems(items, listItems);
                // When any items exist, the field names are forced to the fixed value and text
                // keys used by _ScriptListItem, overriding DataValueField and DataTextField. With
                // no items, the names set by the caller are kept.
                if (itemsArray.Length > 0)
                {
                    dataValueField = ListItemCollection.ValueField;
                    dataTextField = ListItemCollection.TextField;
                }

                AddScriptProperty("items", itemsArray);
            }
            AddScriptProperty("dataValueField", dataValueField);
            AddScriptProperty("dataTextField", dataTextField);
            AddScriptProperty("selectedIndex", SelectedIndex, -1);
            AddScriptProperty("value", value);
            AddScriptProperty("dropDownRows", dropDownRows, 10);
            AddScriptProperty("dropDownStyle", dropDownStyle, DropDownStyle.DropDown);
            AddScriptEvent("dropDown", onDropDown);
            AddScriptProperty("valueType", valueType, ValueType.Default);

            AddScriptProperty("enabledField", _enabledField);
            AddScriptProperty("visibleField", _visibleField);
            AddScriptProperty("searchByFields", SearchByFields);
        }

        public string SearchByFields { get; set; }

        public string EnabledField
        {
            get { return _enabledField; }
            set { _enabledField = value; }
        }

        public string VisibleField
        {
            get { return _visibleField; }
            set { _visibleField = value; }
        }

        public ListItemCollection Items { get { return items; } }
        public int SelectedIndex { get { return selectedIndex; } set { selectedIndex = value; } }
        public object Value { get { return value; } set { this.value = value; } }

        public object DataSource { get { return dataSource; } set { dataSource = value; } }
        public string ListItems { get { return listItems; } set { listItems = value; } }
        public string DataValueField { get { return dataValueField; } set { dataValueField = value; } }
        public string DataTextField { get { return dataTextField; } set { dataTextField = value; } }
        public int DropDownRows { get { return dropDownRows; } set { dropDownRows = value; } }
        public DropDownStyle DropDownStyle { get { return dropDownStyle; } set { dropDownStyle = value; } }
        public string OnDropDown { get { return onDropDown; } set { onDropDown = value; } }
        public ValueType ValueType { get { return valueType; } set { valueType = value; } }
    }
}
