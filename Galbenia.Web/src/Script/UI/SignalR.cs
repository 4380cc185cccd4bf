/*
 * Adds script includes for a SignalR client to the page rather than writing markup. jQuery is
 * always registered. When Enabled is set, the SignalR client library is registered too, along with
 * the hubs script at the application root plus HubsUrl.
 */
namespace Galbenia.Web.Script.UI {
    using Galbenia.Web.Script;
    using Galbenia.Web.Common;

    public class SignalR : LiteralControl {

        private string hubsUrl = "signalr/hubs";

        public bool Enabled { get; set; }

        public string HubsUrl
        {
            get { return this.hubsUrl; }
            set { this.hubsUrl = value; }
        }

        protected override void Render(HtmlTextWriter writer) {
            // Settings.UseJquery is set on every render, even when SignalR is disabled.
            Settings.UseJquery = true;
            ScriptProperty jqScriptProp = new ScriptProperty(Context.PageInfo.GetGalbeniaWebResourceUrl("SignalR/jquery-1.6.4.js"), "text/javascript", 0);
            this.Page.RegisterScriptInclude(jqScriptProp);

            if (this.Enabled)
            {
                ScriptProperty sgScriptProp = new ScriptProperty(Context.PageInfo.GetGalbeniaWebResourceUrl("SignalR/jquery.signalR-2.4.1.js"), "text/javascript", 0);
                this.Page.RegisterScriptInclude(sgScriptProp);

                // The hubs path is the app root path followed directly by HubsUrl; for example,
                // root "/app/" and the default give "/app/signalr/hubs".
                ScriptProperty sgHubsScriptProp = new ScriptProperty(string.Format("{0}{1}", WebUtils.AppRootPath, hubsUrl), "", 0);
                this.Page.RegisterScriptInclude(sgHubsScriptProp);
            }
        }
    }
}
