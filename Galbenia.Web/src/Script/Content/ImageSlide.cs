/*
 * Renders a Flash image slideshow from two comma-separated lists, Pics and Links. Both are
 * required, each entry is trimmed and converted through the context, and the two counts must
 * match. Each link is also URL-encoded, so characters such as '&' or '=' inside a link are escaped
 * within the parameter string. Both lists are joined with '|' into a query-style parameter string,
 * along with the border size, the stop time and fixed text, button and colour settings. The movie
 * itself comes from a bundled web resource, and AllowNetworking is copied onto the Flash object
 * before it renders.
 */
using System;
using System.Web;
using System.Web.UI;
using Galbenia.Web.Html;

namespace Galbenia.Web.Script.Content
{
    public class ImageSlide : ContentTag
    {
        /// <summary>
        /// The defaults are 402 wide by 206 high. stopTime goes into the parameter string unchanged
        /// as stop_time.
        /// </summary>
        private int width = 402;
        private int height = 206;
        private int stopTime = 4000;
        private string pics;
        private string links;
        private string allowNetworking = "all";

        protected override void DoRender(HtmlTextWriter writer)
        {
            if (string.IsNullOrEmpty(this.pics))
            {
                throw new MissingAttributeException("Pics");
            }
            Script.UI.Image.CheckImageSrc(this.pics);

            if (string.IsNullOrEmpty(this.links))
            {
                throw new MissingAttributeException("Links");
            }

            string[] pics = Split(this.pics);
            string[] links = Split(this.links);
            // For example, Pics "a.jpg,b.jpg" with Links "x.aspx" gives counts 2 and 1 and throws
            // before any output.
            if (pics.Length != links.Length)
            {
                throw new ScriptException(string.Format("Pics 的个数是 {0} 而 Links 的个数是 {1}", pics.Length, links.Length));
            }
            // Only the links are encoded. The picture URLs go into the parameter string exactly as
            // Split converted them.
            for (int i = 0; i < links.Length; i++)
            {
                links[i] = HttpUtility.UrlEncode(links[i]);
            }

            const int show_text = 0;
            // Because show_text is fixed at 0, this is always just height, 206 by default. The
            // height+20 branch applies only if show_text is 1. The value is passed as the Flash
            // object's second size argument.
            int flashWidth = show_text == 1 ? (height + 20) : height;

            string url = context.PageInfo.GetGalbeniaWebResourceUrl("UI/Flash/imageSlide.swf");
            const string texts = "#";
            const int button_pos = 4;
            const string txtcolor = "000000";
            const string bgcolor = "FFFFFF";
            // For example, Pics "a.jpg, b.jpg" gives "pics=<a>|<b>&links=<encoded x>|<encoded
            // y>&texts=#&borderwidth=402&borderheight=206&...". The numbers are formatted by
            // string.Concat.
            string param = string.Concat(
                                  "pics=",
                                  string.Join("|", pics),
                                  "&links=",
                                  string.Join("|", links),
                                  "&texts=",
                                  texts,
                                  "&borderwidth=",
                                  width,
                                  "&borderheight=",
                                  height,
                                  "&textheight=0&button_pos=",
                                  button_pos,
                                  "&stop_time=",
                                  stopTime,
                                  "&show_text=",
                                  show_text,
                                  "&txtcolor=",
                                  txtcolor,
                                  "&bgcolor=",
                                  bgcolor);

            Flash flash = new Flash(width, flashWidth, url, param);
            flash.AllowNetworking = this.AllowNetworking;
            flash.Render(writer);
        }

        /// <summary>
        /// Empty entries are kept, so "a,,b" yields three items, and the middle one is an empty
        /// string passed through ConvertUrl. This affects the Pics/Links count comparison.
        /// </summary>
        private string[] Split(string str)
        {
            string[] arr = str.Split(',');
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = context.ConvertUrl(arr[i].Trim());
            }
            return arr;
        }

        public int Width
        {
            get { return this.width; }
            set { this.width = value; }
        }

        public int Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

        public int StopTime
        {
            get { return this.stopTime; }
            set { this.stopTime = value; }
        }

        public string Pics
        {
            get { return this.pics; }
            set { this.pics = value; }
        }

        public string Links
        {
            get { return this.links; }
            set { this.links = value; }
        }

        public string AllowNetworking
        {
            get { return this.allowNetworking; }
            set { this.allowNetworking = value; }
        }
    }
}
