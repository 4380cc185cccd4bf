/*
 * A text edit that adds search settings to the inherited script setup: a grid and a web method
 * name when they are set, an interval, and handlers for search and selected.
 */
namespace Galbenia.Web.Script.UI
{
    public class SearchEdit : TextEdit
    {
        #region Fields (4) 

        private string onSearch;
        private string onSelected;
        private string grid;
        private string webMethodName;
        /// <summary>
        /// 500 is only the starting value. InitScript passes no default, so interval is always
        /// sent, even when it is 500.
        /// </summary>
        private int interval = 500;
        #endregion Fields 

        #region Protected Methods (2) 

        protected override string GetScriptTypeName()
        {
            return "SearchEdit";
        }

        protected override void InitScript()
        {
            base.InitScript();
            // The grid and web method names are sent only when they are non-empty, and handlers
            // are registered only when their text is non-empty.
            AddScriptProperty("grid", grid);
            AddScriptProperty("interval", interval);
            AddScriptProperty("webMethodName", webMethodName);
            AddScriptEvent("search", onSearch);
            AddScriptEvent("selected", onSelected);
        }

        #endregion Protected Methods 

        #region Public Properties (4) 

        public string Grid
        {
            get { return grid; }
            set { grid = value; }
        }

        public string OnSearch
        {
            get { return onSearch; }
            set { onSearch = value; }
        }

        public string OnSelected
        {
            get { return onSelected; }
            set { onSelected = value; }
        }

        public string WebMethodName
        {
            get { return webMethodName; }
            set { webMethodName = value; }
        }

        public int Interval
        {
            get { return interval; }
            set { interval = value; }
        }

        #endregion Public Properties 
    }
}
