/*
 * Text column sent to script as GraphicColumn, adding TextField and ImageField to the script
 * properties that TextColumn already sends.
 */
using System.Web.UI.WebControls;
using Galbenia.Web.Serialization;
using Galbenia.Web.Html.Extensions;

namespace Galbenia.Web.Script.UI
{
    public class GraphicColumn : TextColumn
    {
        protected override string GetScriptTypeName()
        {
            return "GraphicColumn";
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("textField", this.TextField);
            AddScriptProperty("imageField", this.ImageField);
        }

        public string TextField { get; set; }

        public string ImageField { get; set; }
    }
}
