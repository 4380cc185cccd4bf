/*
 * DateColumn variant that switches the filter to a range. After the DateColumn script setup it
 * adds showSecond, which starts true and is sent paired with true as its default.
 */
using Galbenia.Common;
using System;

namespace  Galbenia.Web.Script.UI
{
    public class DateTimeColumn : DateColumn
    {
        private bool showSecond = true;

        public DateTimeColumn()
        {
            FilterType = DataFilterType.Range;
        }

        protected override string GetScriptTypeName()
        {
           return "DateTimeColumn";
        }

        protected override void InitScript()
        {
            base.InitScript();
            
            AddScriptProperty("showSecond", ShowSecond, true);
 
        }

        public bool ShowSecond {
            get { return showSecond; }
            set { showSecond = value; }
        }
    }
}
