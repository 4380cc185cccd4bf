/*
 * Drop-down grid column whose client script object also gets a colour; the constructor sets it to
 * white, and it is added after the base column's script properties.
 */
using System.Web.UI.WebControls;

namespace Galbenia.Web.Script.UI
{
    public class ColorDropDownColumn : DropDownColumnBase
    {
        private string color;
        public string Color { get { return color; } set { color = value; } }

        public ColorDropDownColumn() { Color = "#FFFFFF"; }

        protected override string GetScriptTypeName()
        {
            return "ColorDropDownColumn";
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("color", Color, 0);
        }
    }
}
