/*
 * Column for boolean values that filters by equality and centers its header and cells. After the
 * base script setup it sends displayNull, paired with true as its default. It also sends the
 * checked and unchecked captions, each passed through TextToHtml first.
 */
namespace  Galbenia.Web.Script.UI
{
    public class CheckBoxColumn : Column
    {
        private string textChecked;
        private string textUnchecked;
        /// <summary>
        /// Starts true, which matches the default passed with displayNull in InitScript.
        /// </summary>
        private bool _displayNull = true;
        public CheckBoxColumn()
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
            return "CheckBoxColumn";
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("displayNull", DisplayNull, true);
            AddScriptProperty("textChecked", TextToHtml(textChecked));
            AddScriptProperty("textUnchecked", TextToHtml(textUnchecked));
        }

        /// <summary>
        /// Null stays null. An empty caption becomes &amp;nbsp; so the cell keeps a non-breaking
        /// space instead of nothing. For example "" gives "&amp;nbsp;" and "Yes" gives "Yes".
        /// </summary>
        private static  string TextToHtml(string text)
        {
            if (text == null)
            {
                return text;
            }

            if (text.Length <= 0)
            {
                return "&nbsp;";
            }

            return   text;
        }
 
        public string TextChecked {
            get { return textChecked; }
            set { textChecked = value; }
        }

        public string TextUnchecked {
            get { return textUnchecked; }
            set { textUnchecked = value; }
        }

        public bool DisplayNull  {
            get { return _displayNull; }
            set { _displayNull = value; }
        }
    }
}
