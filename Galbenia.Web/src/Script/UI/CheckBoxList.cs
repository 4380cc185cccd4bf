/*
 * Renders a multi-select list and adjusts the shared selectable-list behavior. The CSS class joins
 * the CheckBoxList name with the border and disabled classes, plus Vert for vertical layout. When
 * the selection comes from static items, it also marks the value so the client does not convert
 * it.
 */
namespace Galbenia.Web.Script.UI
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Web.UI;

    /// <summary>
    /// 多选图像按钮
    /// </summary>
    [ChildType(typeof(ListItem),TypeName="ListItem")]
    public class CheckBoxList : CustomSelectableList
    {
        private const string cCheckListBox = "CheckBoxList";
        private string selectedField;

        protected override string GetCssClass()
        {
            string css = Galbenia.Web.Html.HtmlUtils.JoinCssClass(cCheckListBox, BorderCssClass);
            if (this.LayoutDirection == LayoutDirection.Vert)
            {
                css = Galbenia.Web.Html.HtmlUtils.JoinCssClass(css, "Vert");
            }
            return css;
        }

        protected override string GetScriptTypeName()
        {
            return cCheckListBox;
        }

        /// <summary>
        /// Reached only from the static-items path of CustomSelectableList.InitScript; the base
        /// stores the list of selected values as Value when it is non-empty.
        /// </summary>
        protected override void MakeValue(IList<object> newValue)
        {
            base.MakeValue(newValue);
            if (this.Items.Count > 0)
                this.AddScriptProperty("noConvert", true);
        }

        protected override void InitScript()
        {
            base.InitScript();
            this.AddScriptProperty("selectedField", this.selectedField);
        }

        /// <summary>
        /// Hides the base class SelectedField property, so a value set through a CheckBoxList
        /// reference lands in this field, and InitScript publishes it after the base has published
        /// its own.
        /// </summary>
        public string SelectedField
        {
            get
            {
                return this.selectedField;
            }
            set
            {
                this.selectedField = value;
            }
        }
    }
}
