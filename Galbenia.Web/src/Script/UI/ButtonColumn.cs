/*
 * Column over the list base that reports ButtonColumn as its client type. After the base script
 * setup it forwards OnButtonClick as the buttonClick client event.
 */
namespace Galbenia.Web.Script.UI
{
     public class ButtonColumn : ListBaseCoumn
    {
        private string onButtonClick;
        protected override string GetScriptTypeName()
        {
            return "ButtonColumn";
        }
 
        protected override void InitScript()
        {
            base.InitScript();

            AddScriptEvent("buttonClick", onButtonClick);
        }

        public string OnButtonClick
        {
            get { return this.onButtonClick; }
            set { this.onButtonClick = value; }
        }
    }
}
