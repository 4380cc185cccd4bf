/*
 * Read-only, centered column that, after the base setup, sends the icon width and height (both
 * starting at 0 and paired with 0). It also sends hint and formulaContentSource, which is false
 * when unset.
 */
using System.Collections.Generic;

namespace Galbenia.Web.Script.UI
{
    /// <summary>
    /// 成员自绘列
    /// </summary>
    public class SvgColumn : Column
    {
      public  SvgColumn()
        {
            ReadOnly = true;
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("iconWidth", iconWidth, 0);
            AddScriptProperty("iconHeight", iconHeight, 0);
            // hint is not declared here and is sent without a default, as in ImageColumn.
            AddScriptProperty("hint", hint);
            AddScriptProperty("formulaContentSource",FormulaContentSource.GetValueOrDefault(false));

        }

        protected override string GetScriptTypeName()
        {
            return "SvgColumn";
        }

        protected override string GetHeaderAlign()
        {
            return "center";
        }

        protected override string GetTextAlign()
        {
            return "center";
        }

        /// <summary>
        /// Unlike in SVGIcon, the sizes are plain ints without units.
        /// </summary>
        private int iconWidth;
        public int IconWidth
        {
            get { return iconWidth; }
            set { iconWidth = value; }
        }
        private int iconHeight;
        public int IconHeight
        {
            get { return iconHeight; }
            set { iconHeight = value; }
        }
    }
}
