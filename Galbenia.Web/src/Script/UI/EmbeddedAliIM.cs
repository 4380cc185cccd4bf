/*
 * Builds the embed markup for one instant-messaging service. It appends a query string carrying
 * the account and a status flag to the link and status-image endpoints set in the constructor. It
 * then formats them through EmbeddedIM.
 */
using System;

namespace Galbenia.Web.Script.UI
{
    class EmbeddedAliIM : EmbeddedIM, IEmbeddedIM
    {
        readonly string url_params_template = "v=2&uid={0}&site=cntaobao&s={1}&groupid=0&charset=utf-8";
        public EmbeddedAliIM(IMStatusTag imStatusTag)
            : base(imStatusTag)
        {
            IM_URL_HREF = "http://amos.alicdn.com/msg.aw";
            IM_URL_IMG = "https://amos.alicdn.com/online.aw";
            IMName = "AliIM";
        }

        public override string GeneratorEmbeddedHtml()
        {
            fillUrlParams();
            return base.GeneratorEmbeddedHtml();
        }

        private void fillUrlParams()
        {
            // Without a status tag, the literal "{imid}" stays in the URL as a placeholder.
            // Otherwise the account is trimmed and URL-encoded as UTF-8. One parameter string goes
            // on both URLs.
            var qsAccount = imStatusTag == null ? "{imid}" : System.Web.HttpUtility.UrlEncode(imStatusTag.AliIM.Trim(), System.Text.Encoding.GetEncoding("utf-8"));
            var params_string = string.Format(url_params_template, qsAccount, 1);

            // The endpoint properties are rewritten in place, so each call appends the query
            // string to whatever they currently hold.
            IM_URL_IMG = string.Format("{0}?{1}", IM_URL_IMG, params_string);
            IM_URL_HREF = string.Format("{0}?{1}", IM_URL_HREF, params_string);
        }
    }
}
