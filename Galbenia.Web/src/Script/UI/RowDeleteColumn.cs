/*
 * Grid column preset for deleting rows: 40 wide, read-only, disabled, skipped by the Tab key,
 * named "__rowDelete", centred, and mapped to its own script type.
 */
namespace Galbenia.Web.Script.UI
{
    public class RowDeleteColumn : Column
    {
        public RowDeleteColumn()
        {
            base.Width = 40;
            base.ReadOnly = true;
            base.Enabled = false;
            base.TabStop = false;
            base.Name = "__rowDelete";
        }

        protected override string GetScriptTypeName()
        {
            return "RowDeleteColumn";
        }

        protected override string GetTextAlign()
        {
            return "center";
        }
    }

}
