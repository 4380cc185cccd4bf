/*
 * Read-only, unfiltered ButtonColumn with vertical layout and a centered header. It also sends
 * formulaContentSource, which is false when unset.
 */
using System.Collections.Generic;

namespace Galbenia.Web.Script.UI
{
    public class DynamicButtonColumn : ButtonColumn
    {
        public DynamicButtonColumn()
        {
            LayoutDirection = Galbenia.Web.Script.UI.LayoutDirection.Vert;
            ReadOnly = true;
            // This line must follow the LayoutDirection line. Setting Vert makes the ListBaseCoumn
            // setter force HeaderAlign to Left, and this line turns it back to Center.
            HeaderAlign = HAlign.Center;
            AllowFilter = false;
        }

        protected override string GetScriptTypeName()
        {
            return "DynamicButtonColumn";
        }

        protected override void InitScript()
        {
            base.InitScript();
    
            AddScriptProperty("formulaContentSource",FormulaContentSource.GetValueOrDefault(false));
        }
    }
}
