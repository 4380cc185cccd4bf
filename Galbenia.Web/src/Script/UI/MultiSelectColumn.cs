/*
 * Selection check box column built on CheckBoxColumn, bound to __selected and kept out of column
 * config. It adds formulaContentSource, row-click toggling and a header check box flag whose
 * starting value and default both come from Settings.
 */
using System.Collections.Generic;

namespace  Galbenia.Web.Script.UI
{
    public class MultiSelectColumn : CheckBoxColumn
    {
        /// <summary>
        /// CheckBoxColumn's constructor runs first, so the equality filter it sets still applies;
        /// only config and the data field change here.
        /// </summary>
        public MultiSelectColumn()
        {
            AllowConfig = false;
            DataField = "__selected";
        }

 
        private bool toggleByClickRow;
        private bool showHeaderCheckBox = Settings.GridMultiSelectColumnDefaultShowHeaderCheckBox;
        protected override string GetScriptTypeName()
        {
            return "MultiSelectColumn";
        }

        public bool ToggleByClickRow
        {
            get { return this.toggleByClickRow; }
            set { this.toggleByClickRow = value;}
        }

        public bool ShowHeaderCheckBox
        {
            get { return this.showHeaderCheckBox; }
            set { this.showHeaderCheckBox = value;}
        }

        protected override void InitScript()
        {
            base.InitScript(); 
            AddScriptProperty("formulaContentSource",FormulaContentSource.GetValueOrDefault(false));
        
            AddScriptProperty("toggleByClickRow", toggleByClickRow, false);
            AddScriptProperty("showHeaderCheckBox", showHeaderCheckBox, Settings.GridMultiSelectColumnDefaultShowHeaderCheckBox);
        }
    }
}
