/*
 * Read-only, centered column that sends the qqField, aliIMField and dataHintField names. It also
 * sends an items dictionary built by RunEmbeddedIM with no tag, cached in one static weak
 * reference shared by every instance.
 */
using System;
using System.Collections.Generic;


namespace Galbenia.Web.Script.UI
{
    public class IMStatusColumn : Column
    {
        private string dataHintField;
        public IMStatusColumn()
        {
            ReadOnly = true;
        }

        public string DataHintField
        {
            get { return dataHintField; }
            set { dataHintField = value; }
        }

        public string QQField { get; set; }

 

        public string AliIMField { get; set; }

        protected override string GetHeaderAlign()
        {
            return "center";
        }

        protected override string GetTextAlign()
        {
            return "center";
        }

        protected override string GetScriptTypeName()
        {
            return "IMStatusColumn";
        }
        protected override void InitScript()
        {
            base.InitScript();

            // Rebuilt when the cache is empty, which happens on first use or after the garbage
            // collector has reclaimed the dictionary.
            if (templateHash.Target == null)
            {
                var runEmbeddedIM = new RunEmbeddedIM(null);
                templateHash.Target = runEmbeddedIM.GetIMHash();
            }

            var items = (Dictionary<string, string>)templateHash.Target;
            AddScriptProperty("items", items);
            AddScriptProperty("qqField", QQField);
            AddScriptProperty("aliIMField", AliIMField);
            AddScriptProperty("dataHintField", dataHintField);

        }

        /// <summary>
        /// Static and weak, so all columns share one dictionary, but it can be collected between
        /// uses.
        /// </summary>
        private static WeakReference templateHash = new WeakReference(null);
    }
}
