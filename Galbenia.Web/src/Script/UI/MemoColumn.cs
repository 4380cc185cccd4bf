/*
 * Column that, after the base script setup, sends a drop-down width and height. Both start at 0
 * and are paired with 0 as their default, so any non-zero value is what differs from that default.
 */
namespace  Galbenia.Web.Script.UI
{
    public class MemoColumn : Column
    {
        private int dropDownWidth;
        private int dropDownHeight;
 
        protected override string GetScriptTypeName()
        {
            return "MemoColumn";
        }

        protected override void InitScript()
        {
            base.InitScript();

            AddScriptProperty("dropDownWidth", this.dropDownWidth, 0); 
            AddScriptProperty("dropDownHeight", this.dropDownHeight, 0);
        }

        public int DropDownWidth 
        {
            get { return dropDownWidth; }
            set { dropDownWidth = value; }
        }

        public int DropDownHeight
        {
            get { return dropDownHeight; }
            set { dropDownHeight = value; }
        }

        
    }
}
