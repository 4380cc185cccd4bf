/*
 * Number column whose width is MaxValueLength times a fixed 24 cell width plus 1 border, with
 * resizing turned off.
 */
using System.Web.UI.WebControls;
using Galbenia.Web.Serialization;
using Galbenia.Web.Html.Extensions;

namespace Galbenia.Web.Script.UI
{
    public class FiscalColumn : NumberColumn
    {
        private int cellWidth = 24;
        private int borderWidth = 1;
        private int maxValueLength = 11;

        public FiscalColumn()
        {
            // With the default 11 the width is 11 * (24 + 1) = 275. With AllowResize false,
            // RealWidth keeps this design width.
            this.Width = maxValueLength * (cellWidth + borderWidth);
            this.AllowResize = false;
        }

        protected override string GetScriptTypeName()
        {
            return "FiscalColumn";
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("fullInput", FullInput,false);
            AddScriptProperty("maxValueLength", maxValueLength, 11);
        }

        public int MaxValueLength
        {
            get
            {
                return maxValueLength;
            }
            set
            {
                // Changing the length recomputes Width, so 8 gives 8 * 25 = 200. A Width assigned
                // afterwards replaces it.
                maxValueLength = value;
                this.Width = maxValueLength * (cellWidth + borderWidth);
            }
        }

        public bool FullInput { get; set; }
    }
}
