/*
 * A text edit with a button. It adds a buttonVisible flag and handlers for button click and double
 * click to the inherited script setup, and all of them are collected when the page calls
 * InitScript.
 */
namespace Galbenia.Web.Script.UI
{
    public class ButtonEdit : ButtonEditBase
    {
        private string onButtonClick;
        private string onDblClick;
        /// <summary>
        /// True is the default, so InitScript sends buttonVisible to the client only after it has
        /// been set to false.
        /// </summary>
        private bool buttonVisible = true;

        protected override string GetScriptTypeName()
        {
            return "ButtonEdit";
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("buttonVisible", buttonVisible, true);
            // Handlers are script text, and a null or empty handler registers no event.
            AddScriptEvent("buttonClick", onButtonClick);
            AddScriptEvent("dblClick", onDblClick);
        }

        /// <summary>
        /// 获取或设置当按钮点击时发生的事件。
        /// </summary>
        public string OnButtonClick
        {
            get { return onButtonClick; }
            set { onButtonClick = value; }
        }

        /// <summary>
        /// 获取或设置当双击时发生的事件。
        /// </summary>
        public string OnDblClick
        {
            get { return onDblClick; }
            set { onDblClick = value; }
        }

        public bool ButtonVisible
        {
            get { return buttonVisible; }
            set { buttonVisible = value; }
        }
    }
}
