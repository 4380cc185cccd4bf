/*
 * Read-only list-based column with a centered header and cells. After the list base setup it also
 * sends formulaContentSource, which is false when unset.
 */
namespace  Galbenia.Web.Script.UI
{
    public class IconColumn : ListBaseCoumn
    {
 
        public IconColumn()
        {
            ReadOnly = true;
        }

        protected override string GetScriptTypeName()
        {
            return "IconColumn";
        }

        protected override string GetHeaderAlign()
        {
            return "center";
        }

        protected override string GetTextAlign()
        {
            return "center";
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("formulaContentSource",FormulaContentSource.GetValueOrDefault(false) );
        }
    }
}
