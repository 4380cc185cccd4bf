/*
 * Produces the HTML for an instant-messaging status badge from a link URL, an image URL, a hint
 * and the service name. Derived types fill these in before calling GeneratorEmbeddedHtml.
 */
using Galbenia.Web.Common;
using Galbenia.Web.Html;
using NPOI.HSSF.Record;

namespace Galbenia.Web.Script.UI
{
    class EmbeddedIM : IEmbeddedIM
    {
        protected string IM_URL_HREF { get; set; }

        protected string IM_URL_IMG { get; set; }

        protected IMStatusTag imStatusTag;

        public string IMName { get; protected set; }

        protected bool needLinkTag = true;

        public EmbeddedIM(IMStatusTag imStatusTag)
        {
            this.imStatusTag = imStatusTag;
        }

        public virtual string GeneratorEmbeddedHtml()
        {
            // The template placeholders are {0} link, {1} image, {2} hint, and {3} service name,
            // which becomes the CSS class. Without a status tag the hint is the literal "{hint}".
            return string.Format(generatorHtmlTemplate(), IM_URL_HREF, IM_URL_IMG, imStatusTag == null ? "{hint}" : imStatusTag.Hint, IMName);
        }

        private string generatorHtmlTemplate()
        {
            // An empty link URL yields an empty template, so the formatted result is an empty
            // string.
            if (string.IsNullOrEmpty(IM_URL_HREF))
            {
                return string.Empty;
            }
            var result = "<a target=\"_blank\" href=\"{0}\" class=\"{3}\"><img border=\"0\" src=\"{1}\" title=\"{2}\"/></a>";

            // With needLinkTag false, the badge is a clickable image that opens the link in a
            // sized popup with the page address appended as ref. The service name is not used in
            // this form.
            if (!needLinkTag)
                result = "<img style=\"CURSOR: pointer\" onclick=\"javascript:window.open('{0}&ref='+document.location, '_blank', 'height=544, width=644,toolbar=no,scrollbars=no,menubar=no,status=no');\"  border=\"0\" SRC=\"{1}\" title=\"{2}\" />";

            return result;
        }
    }
}
