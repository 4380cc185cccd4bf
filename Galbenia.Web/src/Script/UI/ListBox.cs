/*
 * Configures the ListBox client control. It passes the selection index, the multi-select flag and
 * the double-click handler to script, with -1 and false as their defaults.
 */
namespace Galbenia.Web.Script.UI
{
    [ChildType(TypeName = "ListItem")]
    public class ListBox : CustomSelectableList
    {
        private int selectedIndex = -1;

        protected override string GetScriptTypeName()
        {
            return "ListBox";
        }

        protected override string GetCssClass()
        {
            return Html.HtmlUtils.JoinCssClass("ListBox ScrollBar dselect", BorderCssClass);
        }

        protected override void InitScript()
        {
            base.InitScript();
            // -1 means nothing is selected; it is both the script default and the field's initial
            // value.
            AddScriptProperty("selectedIndex", selectedIndex, -1);
            AddScriptProperty("multiSelect", MultiSelect, false);
            AddScriptEvent("dblClick", OnDblClick);
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set { selectedIndex = value; }
        }

        public bool MultiSelect { get; set; }

        public string OnDblClick { get; set; }
    }
}
