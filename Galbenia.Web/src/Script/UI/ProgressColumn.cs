/*
 * Column sent to script as ProgressColumn. It has a default width of 150 and adds no script
 * properties beyond those of the base Column.
 */
using System.Web.UI.WebControls;
using Galbenia.Web.Serialization;
using Galbenia.Web.Html.Extensions;

namespace Galbenia.Web.Script.UI
{
    public class ProgressColumn : Column
    {
        public ProgressColumn()
        {
            this.Width = 150;
        }

        protected override string GetScriptTypeName()
        {
            return "ProgressColumn";
        }

        protected override void InitScript()
        {
            base.InitScript();
        }
    }
}
