/*
 * Drop-down column subclass whose sole change is the script type name it reports to the client.
 */
using System.Web.UI.WebControls;
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
    public class DropDownCheckColumn : DropDownColumnBase
    {
        protected override string GetScriptTypeName()
        {
            return "DropDownCheckColumn";
        }
    }
}
