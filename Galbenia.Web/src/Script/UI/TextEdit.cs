/*
 * The plain single-line text edit. It renders as an input of type text and adds length limits,
 * select-on-focus and an enter-press handler to the script settings.
 */
namespace Galbenia.Web.Script.UI
{
    public class TextEdit : Input
    {
        #region Fields (6) 

        /// <summary>
        /// A value of 0 means no limit is sent to the client.
        /// </summary>
        private int maxLength;
        private int maxByteLength = 0;
        private string onEnterPress;
        /// <summary>
        /// This is false by default, and focusText is sent only when it is true.
        /// </summary>
        private bool _focusText = false;
        #endregion Fields 

        #region Protected Methods (3) 

        protected override string GetInputTypeName()
        {
            return "text";
        }

        protected override string GetScriptTypeName()
        {
            return "TextEdit";
        }

        protected override void InitScript()
        {
            base.InitScript();
            // Only positive limits are sent. Zero or negative values, including the default 0,
            // leave out the limit property.
            if (maxLength > 0)
            {
                AddScriptProperty("maxLength", maxLength, 0);
            }
            if (maxByteLength > 0)
            {
                AddScriptProperty("maxByteLength", maxByteLength,0);
            }
            AddScriptProperty("focusText", _focusText, false);

            // Empty handler text registers no event.
            AddScriptEvent("enterPress", onEnterPress);
        }

        #endregion Protected Methods 

        #region Public Properties (5) 
        /// <summary>
        /// 允许光标停留时自动选中文本
        /// </summary>
        public bool FocusText
        {
            get { return _focusText; }
            set { _focusText = value; }
        }
        /// <summary>
        /// 获取或设置可输入文本最大长度。
        /// </summary>
        public int MaxLength
        {
            get { return maxLength; }
            set { maxLength = value; }
        }
        /// <summary>
        /// 获取或设置可输入文本最大长度
        /// </summary>
        public int MaxByteLength
        {
            get { return maxByteLength; }
            set { maxByteLength = value; }
        }

        /// <summary>
        /// 获取或设置键入回车时发生的事件。
        /// </summary>
        public string OnEnterPress
        {
            get { return onEnterPress; }
            set { onEnterPress = value; }
        }

        #endregion Public Properties 
    }
}
