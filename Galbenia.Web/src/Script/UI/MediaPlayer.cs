/*
 * Renders a div that, when AutoPlay is on, holds a hidden embed element playing Url. It registers
 * a MediaPlayer client object only when client script is needed. Both the script type name and
 * ClientID return null when NeedClientScript is false.
 */
using System;
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
    public class MediaPlayer : WebControlEx
    {
        private string url;
        private bool autoPlay = true;

        protected override string GetScriptTypeName()
        {
            return NeedClientScript ? "MediaPlayer" : null;
        }

        public override string ClientID
        {
            get { return NeedClientScript ? base.ClientID : null; }
        }
        
        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            // Url is checked after the base begin step but before this control's div is opened, so
            // a missing or empty Url throws MissingAttributeException.
            if (String.IsNullOrEmpty(url))
            {
                throw new MissingAttributeException("Url");
            }
            writer.WriteBeginDiv();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);

            if (autoPlay)
            {
                // Zero width and height keep the embed out of view; autostart is on and loop is
                // off, so the media plays once.
                writer.WriteBeginTag("embed");
                writer.WriteAttribute("autostart", true);
                writer.WriteAttribute("loop", false);
                writer.WriteWidthAttribute("0");
                writer.WriteHeightAttribute("0");
                writer.WriteSrcAttribute(context.PageInfo.GetWebResourceUrl(url));
                writer.WriteEndTag();
            }

            writer.WriteEndTag();
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("url", url);
        }

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public bool AutoPlay
        {
            get { return autoPlay; }
            set { autoPlay = value; }
        }
    }
}
