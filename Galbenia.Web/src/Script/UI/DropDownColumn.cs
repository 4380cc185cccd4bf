/*
 * Drop-down grid column that declares ListItem as its child tag type, sets its filter type to
 * Range on construction and reports its own script type name.
 */
using System;
using System.Web.UI.WebControls;

namespace Galbenia.Web.Script.UI
{
    [ChildType(typeof(ListItem), TypeName = "ListItem")]
    public class DropDownColumn : DropDownColumnBase
    {
        public DropDownColumn() { FilterType = DataFilterType.Range; }

        protected override string GetScriptTypeName()
        {
            return "DropDownColumn";
        }
    }
}
