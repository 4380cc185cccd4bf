/*
 * Column whose InitScript sends the grid name as targetGrid, the interval (starting at 500) and
 * the web method name. It also sends the search and selected handlers as client events.
 */
namespace  Galbenia.Web.Script.UI
{
    public class SearchEditColumn : Column
    {
        private  string onSearch;
        private string onSelected;
        private string grid;
        private string webMethodName;
        protected override string GetScriptTypeName()
        {
            return "SearchEditColumn";
        }

        protected override void InitScript()
        {
            base.InitScript();
            // Grid is sent under the client name targetGrid, not grid.
            AddScriptProperty("targetGrid", grid);
            AddScriptProperty("interval",interval);

            AddScriptProperty("webMethodName",webMethodName);
            AddScriptEvent("search", onSearch);
            AddScriptEvent("selected", onSelected);
        }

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

        /// <summary>
        /// Starts at 500 and is sent without a default, so it is passed on every InitScript.
        /// </summary>
        private int interval= 500;

        public int Interval
        {
            get { return interval; }
            set { interval = value; }
        }

    }
}
