/*
 * Number column sent to script as PercentColumn and otherwise identical to NumberColumn.
 */
using System.Web.UI.WebControls;
using Galbenia.Web.Serialization;
using Galbenia.Web.Html.Extensions;

namespace Galbenia.Web.Script.UI
{
    public class PercentColumn : NumberColumn
    {

        protected override string GetScriptTypeName()
        {
            return "PercentColumn";
        }
    }
}
