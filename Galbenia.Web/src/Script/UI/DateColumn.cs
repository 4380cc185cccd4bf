/*
 * Date column sent to script as DateColumn. It filters by range instead of the base Like filter
 * and adds value type, formater and select-only settings to the base script properties.
 */
using System;
using System.Web.UI.WebControls;
using Galbenia.Web.Serialization;
using Galbenia.Web.Html.Extensions;
using Galbenia.Web.Script.UI.Columns;

namespace Galbenia.Web.Script.UI
{
    public class DateColumn : Column
    {
        public DateColumn()
        {
            FilterType = DataFilterType.Range;
        }

        protected override string GetScriptTypeName()
        {
            return "DateColumn";
        }

        protected override void InitScript()
        {
            base.InitScript();
            // Each added setting is sent with its default: ValueType.Default for valueType and
            // false for selectOnly.
            AddScriptProperty("valueType", valueType ,ValueType.Default);
            AddScriptProperty("formater", formater);
            AddScriptProperty("selectOnly", this.SelectOnly, false);     
        }

        private ValueType valueType;
        private string formater;

        public ValueType ValueType { get { return valueType; } set { valueType = value; } }

        public string Formater
        {
            get { return formater; }
            set { formater = value; }
        }

        public bool SelectOnly { get; set; }
    }



}
