/*
 * Renders a single-select list on top of CustomSelectableList, using the same border and direction
 * CSS pattern as CheckBoxList. It publishes selectedIndex, with -1 passed as its third argument.
 * From the selected static items it keeps only one value.
 */
namespace Galbenia.Web.Script.UI
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    /// <summary>
    /// 单选图像列表
    /// </summary>
    [ChildType(TypeName = "ListItem")]
    public class RadioButtonList : CustomSelectableList
    {
        private const string cRadioButtonList = "RadioButtonList";
        private int selectedIndex = -1;
        protected override string GetCssClass()
        {
            string css = Galbenia.Web.Html.HtmlUtils.JoinCssClass(cRadioButtonList, BorderCssClass);
            if (this.LayoutDirection == LayoutDirection.Vert)
            {
                css = Galbenia.Web.Html.HtmlUtils.JoinCssClass(css, "Vert");
            }
            return css;
        }

        protected override string GetScriptTypeName()
        {
            return cRadioButtonList;
        }

        protected override void InitScript()
        {
            base.InitScript();
            this.AddScriptProperty("selectedIndex", this.selectedIndex, -1);
        }

        /// <summary>
        /// Does not call the base, so Value becomes a single item rather than a list; for example,
        /// with the second and fourth static items selected, Value is the fourth item's value.
        /// </summary>
        protected override void MakeValue(IList<object> newValue)
        {
            if (newValue.Count > 0)
                this.Value = newValue[newValue.Count - 1];
        }

        public int SelectedIndex
        {
            get
            {
                return this.selectedIndex;
            }
            set
            {
                this.selectedIndex = value;
            }
        }
    }

}
