/*
 * Text column that adds length limits, wrapping, an enter-press handler and the hint to the base
 * column's script properties.
 */
using System.Web.UI.WebControls;
using Galbenia.Web.Serialization;
using Galbenia.Web.Html.Extensions;
namespace Galbenia.Web.Script.UI
{
    public class TextColumn : Column
    {

        public TextColumn()
            : base()
        {
        }


        protected override string GetScriptTypeName()
        {
            return "TextColumn";
        }

        /// <summary>
        /// maxLength, textWrap and maxByteLength are sent with defaults of 0, false and 0. Hint
        /// comes from the base column's protected hint field, which Column itself never sends.
        /// </summary>
        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("maxLength", maxLength, 0);
            AddScriptProperty("textWrap", textWrap, false);
            AddScriptProperty("maxByteLength", maxByteLength, 0);
            AddScriptEvent("enterPress", onEnterPress);
            AddScriptProperty("hint", Hint);
        }

        private int maxLength;
        /// <summary>
        /// 文本列的最大长度
        /// </summary>
        public int MaxLength { get { return maxLength; } set { maxLength = value; } }

        private int maxByteLength;
        /// <summary>
        /// 文本列精确的最大长度
        /// </summary>
        public int MaxByteLength { get { return maxByteLength; } set { maxByteLength = value; } }

        private string onEnterPress;

        public string OnEnterPress
        {
            get { return onEnterPress; }
            set { onEnterPress = value; }
        }

        private bool textWrap;

        public bool TextWrap
        {
            get { return textWrap; }
            set { textWrap = value; }
        }
    }
}
