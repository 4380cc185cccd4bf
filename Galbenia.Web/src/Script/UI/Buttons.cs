/*
 * Renders a group of buttons as a div and passes its items and settings to the client-side Buttons
 * script. InitScript takes the items from DataSource when one is set, or else from the declared
 * items together with the ListItems string. It then sends the field names, Value, SelectedIndex
 * and the click handler. The properties only store values until InitScript reads them, so they
 * must be set before script initialization runs. BeginRender opens the div, and EndRender closes
 * it.
 */
namespace Galbenia.Web.Script.UI
{
    using Galbenia.Data.Script;
    using System.Runtime.CompilerServices;

    /// <summary>
    ///缺省的布局宽度（即非浮动左右对齐），Button是紧凑对齐，即Button的实际宽度等于文本宽度，
    /// 同时Button的前后边缘距离其它控件只有2px，且默认时，以自然顺序布局。
    /// </summary>
    public class Buttons : WebControl
    {
        /// <summary>
        /// The client script type name, returned by GetScriptTypeName.
        /// </summary>
        private string cButtons = "Buttons";
        private object dataSource;
        private string dataValueField;
        private string dataTextField;
        private string dataEnabledField;
        private string dataCssField;
        private string dataClickField;
        private string dataVisibleField;
        /// <summary>
        /// Declared items start as an empty collection and are read only when no data source is
        /// set.
        /// </summary>
        private ListItemCollection items = new ListItemCollection();
        private string listItems;
        private string onClick;

        /// <summary>
        /// The div is written after the base output. The WriteEndTag in EndRender closes it.
        /// </summary>
        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginDiv();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            writer.WriteEndTag();
        }
       

        protected override void InitScript()
        {
            base.InitScript();
            if (this.dataSource != null)
            {
                // A data source takes precedence over declared items. The field names are passed
                // by ref, so the converter may fill them in.
                this.AddScriptProperty("items", ListItemCollection.ConvertDataSource(this.dataSource, ref this.dataValueField, ref this.dataTextField));
            }
            else
            {
                // Declared items are exposed under the fixed field names "value" and "text". Field
                // names the caller set stay unchanged when there are no items.
                object[] scriptItems = ListItemCollection.GetScriptItems(this.items, this.listItems);
                if (scriptItems.Length > 0)
                {
                    this.dataValueField = "value";
                    this.dataTextField = "text";
                }
                // Items are sent even when the array is empty.
                this.AddScriptProperty("items", scriptItems);
            }
            // These are sent after the item branch, so they reflect any field names chosen there.
            this.AddScriptProperty("dataValueField", this.dataValueField);
            this.AddScriptProperty("dataTextField", this.dataTextField);
            // Unlike the value and text field names, these four are always sent exactly as the
            // caller set them.
            this.AddScriptProperty("dataVisibleField", this.dataVisibleField);
            this.AddScriptProperty("dataEnabledField", this.dataEnabledField);
            this.AddScriptProperty("dataCssField", this.dataCssField);
            this.AddScriptProperty("dataClickField", this.dataClickField);
            // Value is an object and is sent as it stands, even when null.
            this.AddScriptProperty("value", this.Value);
            // SelectedIndex defaults to 0 and is always sent, so the first button starts selected
            // unless it is changed.
            this.AddScriptProperty("selectedIndex", this.SelectedIndex);
            // OnClick holds the handler that is registered as the client "click" event.
            this.AddScriptEvent("click", this.onClick);

        }

        protected override string GetCssClass()
        {
            // Unlike Button, this class list is fixed and does not change with any property.
            return "Buttons dselect";
        }

        protected override string GetScriptTypeName()
        {
            return cButtons;
        }

        public int SelectedIndex
        {
            get;set;
        }

        public object Value
        {
            get;set;
        }

        public string OnClick
        {
            get
            {
                return this.onClick;
            }
            set
            {
                this.onClick = value;
            }
        }

        /// <summary>
        /// Any non-null object here makes InitScript ignore both the declared items and ListItems.
        /// </summary>
        public object DataSource
        {
            get
            {
                return this.dataSource;
            }
            set
            {
                this.dataSource = value;
            }
        }

        /// <summary>
        /// A string of items that GetScriptItems reads together with the declared items when there
        /// is no data source.
        /// </summary>
        public string ListItems
        {
            get
            {
                return this.listItems;
            }
            set
            {
                this.listItems = value;
            }
        }

        /// <summary>
        /// InitScript can overwrite this value: the converter may change it for a data source, and
        /// it becomes "value" when declared items exist.
        /// </summary>
        public string DataValueField
        {
            get
            {
                return this.dataValueField;
            }
            set
            {
                this.dataValueField = value;
            }
        }

        /// <summary>
        /// Like DataValueField, InitScript can overwrite this, and it becomes "text" when declared
        /// items exist.
        /// </summary>
        public string DataTextField
        {
            get
            {
                return this.dataTextField;
            }
            set
            {
                this.dataTextField = value;
            }
        }

        public string DataEnabledField
        {
            get
            {
                return this.dataEnabledField;
            }
            set
            {
                this.dataEnabledField = value;
            }
        }

        public string DataVisibleField
        {
            get
            {
                return this.dataVisibleField;
            }
            set
            {
                this.dataVisibleField = value;
            }
        }

        public string DataCssField
        {
            get
            {
                return this.dataCssField;
            }
            set
            {
                this.dataCssField = value;
            }
        }

        public string DataClickField
        {
            get
            {
                return this.dataClickField;
            }
            set
            {
                this.dataClickField = value;
            }
        }
    }
}
