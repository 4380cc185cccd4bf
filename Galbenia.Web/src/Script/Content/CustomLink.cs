/*
 * Link-style content tags. CustomLink is an abstract base that holds the link text, URL, hover
 * hint and target window, and the target defaults to "_blank". ImageLink requires Url and renders
 * an image wrapped in an anchor to that URL. The image source is ImageSrc, converted through the
 * context, whenever ImageSrc is non-empty; otherwise it is the web-resource URL for ImageUrl. The
 * width, height, hint and CSS class go to the image element, and ImageAlign becomes its align
 * attribute.
 */
using System.Web;
using System.Web.UI;
using Galbenia.Web.Html;

namespace Galbenia.Web.Script.Content
{
    public abstract class CustomLink : ContentTag
    {
        protected string text;
        protected string url;
        protected string hint;
        /// <summary>
        /// An anchor opens in a new window unless Target is set to something else.
        /// </summary>
        protected string target = "_blank";

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public string Hint
        {
            get { return hint; }
            set { hint = value; }
        }

        public string Target
        {
            get { return target; }
            set { target = value; }
        }
    }

    public class ImageLink : CustomLink
    {
        private string imageSrc = null;
        private string imageUrl = null;
        private int imageWidth = 0;
        private int imageHeight = 0;
        /// <summary>
        /// Bottom is the alignment written when ImageAlign is never set.
        /// </summary>
        private ImageAlign imageAlign = ImageAlign.Bottom;

        protected override void DoRender(HtmlTextWriter writer)
        {
            // The check runs before anything is written, so a missing Url throws and leaves the
            // writer untouched.
            if (string.IsNullOrEmpty(url))
            {
                throw new MissingAttributeException("Url");
            }

            // ImageSrc wins whenever it is non-empty. For example, ImageSrc "~/a.png" gives the
            // converted path and ImageUrl is ignored. With ImageSrc empty, ImageUrl is looked up
            // as a web resource.
            Img image = new Img(
                                !string.IsNullOrEmpty(imageSrc) ? context.ConvertUrl(imageSrc) : context.PageInfo.GetWebResourceUrl(imageUrl),
                                imageWidth,
                                imageHeight,
                                hint,
                                CssClass);

            if (string.IsNullOrEmpty(url))
            {
                image.Render(writer);
            }
            else
            {
                // In this branch the alignment goes on the image, and the anchor gets null text,
                // so the image is the anchor's only content.
                image["align"] = HtmlTextWriter.ImageAlignToString(imageAlign);
                new A(
                      context.ConvertUrl(url),
                      null,
                      Target).AppendChild(image)
                   .Render(writer);
            }
        }

        public string ImageSrc
        {
            get
            {
                return imageSrc;
            }
            set
            {
                this.imageSrc = value;
            }

        }

        public string ImageUrl
        {
            get
            {
                return imageUrl;
            }
            set
            {
                this.imageUrl = value;
            }

        }

        public int ImageWidth
        {
            get
            {
                return imageWidth;
            }
            set
            {
                this.imageWidth = value;
            }

        }

        public int ImageHeight
        {
            get
            {
                return imageHeight;
            }
            set
            {
                this.imageHeight = value;
            }

        }

        public ImageAlign ImageAlign
        {
            get
            {
                return imageAlign;
            }
            set
            {
                this.imageAlign = value;
            }

        }

    }
}
