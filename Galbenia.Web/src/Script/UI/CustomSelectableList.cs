/*
 * Underlies the list controls whose items come either from a bound data source or from static
 * Items and ListItems. During InitScript the items are converted to script objects. For static
 * items the selected values are gathered and passed to the overridable MakeValue, which the radio
 * and check lists use to shape Value before it is published. Field-name properties, layout, rows
 * and column split go to the client script. The rendered HTML is a div whose children are written
 * by InvokeBody.
 */
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
    public class CustomSelectableList : CustomEdit, ITagWithListItems
    {
        private ListItemCollection items = new ListItemCollection();
        private object[] scriptItems;

        private LayoutDirection layoutDirection = UI.LayoutDirection.Vert;

        /// <summary>
        /// 数据字段，用于判定选中的项
        /// </summary>
        public string SelectedField { get; set; }
        /// <summary>
        /// 图标字段，存放在指定数据字段中的图标，将作为选项前的小图标显示
        /// </summary>
        public string IconField { get; set; }
        /// <summary>
        ///  样式字段，存放在指定的数据字段中的样式，可为选项指定动态样式。
        /// </summary>
        public string CssClassField { get; set; }
        /// <summary>
        /// 启用字段，存放在指定的数据字段中的贰值，当其为假时，将灰显该选项，使其不可选择。
        /// </summary>
        public string EnabledField { get; set; }
        /// <summary>
        /// 图片字段，存放在指定的数据字段中的url，将作为选项前的图标显示。
        /// </summary>
        public string ImgField { get; set; }
        private object dataSource;
        private string dataValueField;
        private string dataTextField;

        public string DataValueField
        {
            get { return dataValueField; }
            set { dataValueField = value; }
        }
        public string DataTextField
        {
            get { return dataTextField; }
            set { dataTextField = value; }
        }

        public ListItemCollection Items
        {
            get { return items; }
        }

        public string ListItems { get; set; }
        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; }
        }

        /// <summary>
        /// 单选时，值为单值；多选时为数组
        /// </summary>
        public object Value { get; set; }

        public LayoutDirection LayoutDirection
        {
            get
            {
                return layoutDirection;
            }
            set
            {
                layoutDirection = value;
            }
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginDiv();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            InvokeBody(writer);
            base.EndRender(writer);
            writer.WriteEndTag();
        }

        /// <summary>
        /// Order matters: MakeValue has to run before Value is published at the end, so that the
        /// value taken from the selected static items is what the client receives.
        /// </summary>
        protected override void InitScript()
        {
            base.InitScript();
            this.Page.RegisterGalbeniaScriptResourceInclude("js/controlsEx.js");
            // A data source takes priority over static items, and ConvertDataSource gets the field
            // names by ref, so it can change them before they are published below.
            if (dataSource != null)
                this.AddScriptProperty("items", ListItemCollection.ConvertDataSource(dataSource,
                    ref dataValueField, ref dataTextField));
            else if (ScriptItems.Length != 0)
            {
                // Static items use fixed field names, overriding any DataValueField or
                // DataTextField set by the caller.
                this.dataValueField = "value";
                this.dataTextField = "text";
                this.AddScriptProperty("items", ScriptItems);
                var selectedValues = new List<object>();
                foreach (ListItem item in this.Items)
                {
                    if (item.Selected)
                        selectedValues.Add(item.Value);
                }
                // An explicitly set Value survives when no item is selected, because the base
                // MakeValue only assigns a non-empty list.
                MakeValue(selectedValues);

            }
            this.AddScriptProperty("selectedField", SelectedField);
            this.AddScriptProperty("iconField", IconField);
            this.AddScriptProperty("imgField", ImgField);
            this.AddScriptProperty("cssClassField", CssClassField);
            this.AddScriptProperty("enabledField", EnabledField);
            this.AddScriptProperty("dataValueField", dataValueField);
            this.AddScriptProperty("dataTextField", dataTextField);
            this.AddScriptProperty("value", Value);
            this.AddScriptProperty("rows", Rows, 0);
            this.AddScriptProperty("layoutDirection", layoutDirection, LayoutDirection.Vert);
            this.AddScriptProperty("columnSplit", columnSplit, 1);
        }

        /// <summary>
        /// Built on first read and cached, so later changes to Items or ListItems are not reflected
        /// once this has been read.
        /// </summary>
        private object[] ScriptItems
        {
            get
            {
                if (scriptItems == null)
                {
                    scriptItems = ListItemCollection.GetScriptItems(items, ListItems);
                }
                return scriptItems;
            }
        }

        /// <summary>
        /// A data source that is not an ICollection counts as zero items here even if it holds
        /// items.
        /// </summary>
        private int ItemCount
        {
            get
            {
                if (dataSource != null)
                {
                    return dataSource is ICollection ? ((ICollection)dataSource).Count : 0;

                }
                else
                    return ScriptItems.Length;
            }
        }

        /// <summary>
        /// Overridable to shape Value from the selected static item values; the base keeps the
        /// whole list, so a multi-select value is an array-like list.
        /// </summary>
        protected virtual void MakeValue(IList<object> newValue)
        {
            if (newValue.Count > 0)
                this.Value = newValue;
        }

        public int Width
        {
            get { return this.Style.Width; }
            set { this.Style.Width = value; }
        }

        public int Height
        {
            get { return this.Style.Height; }
            set { this.Style.Height = value; }
        }

        /// <summary>
        /// 图片排列的行数（或列数），0表示依据内容的宽度自动排列
        /// </summary>
        public int Rows { get; set; }

        private bool showBorder = true;
        /// <summary>
        /// 显示边框
        /// </summary>
        public bool ShowBorder
        {
            get
            {
                return showBorder;
            }
            set
            {
                showBorder = value;
            }
        }

        private int columnSplit = 1;

        public int ColumnSplit
        {
            get { return columnSplit; }
            set { columnSplit = value; }
        }
        /// <summary>
        /// Examples: enabled with a border gives "Border " with a trailing space, disabled without
        /// a border gives "disabled", and enabled without a border gives an empty string.
        /// </summary>
        protected string BorderCssClass
        {
            get
            {
                string css = !Enabled ? "disabled" : "";
                if (showBorder)
                {
                    css = "Border " + css;
                }
                return css;
            }
        }
    }
}
