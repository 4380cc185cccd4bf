/*
 * Column bound to __expand that the constructor makes read-only and centered, and excludes from
 * config, filter and sort. InitScript sends allowMultiExpand, displayField and expandAll.
 */
namespace Galbenia.Web.Script.UI
{
    public class ExpandColumn : Column
    {
        private bool allowMultiExpand;
        private string _displayField;
        private bool _expandAll;

        public ExpandColumn()
        {
            AllowConfig = false;
            AllowFilter = false;
            AllowSort = false;
            ReadOnly = true;
            TextAlign = HAlign.Center;
            
            // Set after the other defaults; a DataField assigned later replaces it.
            DataField = "__expand";
        }

        protected override string GetScriptTypeName()
        {
            return "ExpandColumn";
        }

   
        protected override void InitScript()
        {
            base.InitScript(); 
            AddScriptProperty("allowMultiExpand", allowMultiExpand);
            AddScriptProperty("displayField", _displayField);
            AddScriptProperty("expandAll", _expandAll);
        }

        /// <summary>
        /// A non-empty DisplayField becomes the default name, so DisplayField "OrderNo" gives
        /// "OrderNo". Null or empty falls back to the Column default.
        /// </summary>
        protected internal  override string GetDefaultName()
        {
            if (!string.IsNullOrEmpty(_displayField))
            {
                return _displayField;
            }

            return base.GetDefaultName();
        } 
        
        
        public bool AllowMultiExpand
        {
            get { return this.allowMultiExpand; }
            set { this.allowMultiExpand = value; }
        }


        public string DisplayField
        {
            get { return _displayField; }
            set { _displayField = value; }
        }


        public bool ExpandAll
        {
            get { return _expandAll; }
            set { _expandAll = value; }
        }
    }
}
