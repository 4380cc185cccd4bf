/*
 * Drop-down editor holding a check box list. InitScript runs the DropDownEditBase setup and pulls
 * in js/controlsEx.js. It then sends the item style, the select-all flag, the layout direction
 * (default Horz), the column split (default 2) and the changed handler.
 */
using System.Web.UI.WebControls;

namespace Galbenia.Web.Script.UI
{
    public class DropDownCheckBoxList : DropDownEditBase
    {
        /// <summary>
        /// 布局方向
        /// </summary>
        public LayoutDirection LayoutDirection { get; set; }

        /// <summary>
        /// 每列个数
        /// </summary>
        public string ColumnSplit { get; set; }




        public string ItemCssStyle { get; set; }


        public bool SelectedAll { get; set; }
        
        public string OnChanged { get; set; }

        protected override string GetScriptTypeName()
        {
            return "DropDownCheckBoxList";
        }

        protected override void InitScript()
        {

            base.InitScript();
            // Registered inside InitScript after the base setup, so the include is requested
            // whenever this control's script is set up.
            this.Page.RegisterGalbeniaScriptResourceInclude("js/controlsEx.js");
            AddScriptProperty("itemCssStyle", ItemCssStyle);
            AddScriptProperty("selectedAll", SelectedAll, false);
            AddScriptProperty("layoutDirection", LayoutDirection, Galbenia.Web.Script.UI.LayoutDirection.Horz);
            AddScriptProperty("columnSplit", ColumnSplit, 2);
            AddScriptEvent("changed", this.OnChanged);
        }
    }
}
