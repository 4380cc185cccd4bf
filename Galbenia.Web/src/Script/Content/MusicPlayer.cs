/*
 * Emits a span backed by a client MusicPlayer object that plays audio through the soundManager2
 * script and its Flash file. Every setting reaches the client through InitScript, and the server
 * writes no audio markup itself.
 */
namespace Galbenia.Web.Script.Content
{
    public class MusicPlayer : ContentControl
    {
        /// <summary>
        /// Both enabled and autoPlay start as true.
        /// </summary>
        private bool enabled = true;
        private bool autoPlay = true;
        private string url;
        private string src;
        private bool debugMode;
        private string _onPlay;
        private string _onFinish;

        protected override string GetScriptTypeName()
        {
            return "MusicPlayer";
        }

        /// <summary>
        /// Registers the soundManager2 script include, then passes the settings. The audio source
        /// is Url resolved as a web resource URL when Url is set, otherwise Src as given. OnPlay
        /// and OnFinish are attached as the play and finish client events, and the player's Flash
        /// file URL is passed as playerUrl.
        /// </summary>
        protected override void InitScript()
        {
            base.InitScript();
            Page.RegisterGalbeniaScriptResourceInclude("UI/Music/soundManager2.js");
            AddScriptProperty("enabled", enabled, true);
            AddScriptProperty("autoPlay", autoPlay, true);
            AddScriptProperty("src", string.IsNullOrEmpty(url) ? src : context.PageInfo.GetWebResourceUrl(url));
            AddScriptProperty("playerUrl", context.PageInfo.GetGalbeniaWebResourceUrl("UI/Music/soundManager2.swf"));
            AddScriptProperty("debugMode", debugMode, false);
            AddScriptEvent("play", _onPlay);
            AddScriptEvent("finish", _onFinish);
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginSpan();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            Visible = false;
            base.EndRender(writer);
            writer.WriteEndTag();
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public bool DebugMode
        {
            get { return debugMode; }
            set { debugMode = value; }
        }

        public bool AutoPlay
        {
            get { return autoPlay; }
            set { autoPlay = value; }
        }

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public string Src
        {
            get { return src; }
            set { src = value; }
        }

        public string OnFinish
        {
            get { return _onFinish; }
            set { _onFinish = value; }
        }

        public string OnPlay
        {
            get { return _onPlay; }
            set { _onPlay = value; }
        }
    }
}
