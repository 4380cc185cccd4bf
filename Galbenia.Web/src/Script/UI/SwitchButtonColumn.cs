/*
 * Centered column with an equality filter and the client type SwitchButtonColumn. After the base
 * setup it sends its text, passed as given including null, and formulaContentSource, which is
 * false when unset.
 */
namespace Galbenia.Web.Script.UI
{
 
    public class SwitchButtonColumn : Column
    {
        private string _text;
      public SwitchButtonColumn()
        {
            FilterType = DataFilterType.Equals;
        }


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
            return "SwitchButtonColumn";
        }

        protected override void InitScript()
        {
            base.InitScript();

            AddScriptProperty("text", _text);
            AddScriptProperty("formulaContentSource", FormulaContentSource.GetValueOrDefault(false));
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
    }
}
