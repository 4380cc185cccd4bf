/*
 * Drop-down editor that differs from its base only in the script type name it reports.
 */
using System.Web.UI.WebControls;

namespace Galbenia.Web.Script.UI
{
    public class ColorDropDownEdit : DropDownEditBase
    {
        public ColorDropDownEdit()
        {
        }

        protected override string GetScriptTypeName()
        {
            return "ColorDropDownEdit";
        }
    }
}
