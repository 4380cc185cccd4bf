/*
 * Builds embed markup for a second instant-messaging service. When the status tag carries a Key,
 * it returns a script tag pointing at the company endpoint with that key instead of a badge.
 * Otherwise it appends account parameters to the link and image endpoints and uses the shared
 * EmbeddedIM template.
 */
using System;

namespace Galbenia.Web.Script.UI
{
    class EmbeddedQQ : EmbeddedIM, IEmbeddedIM
    {
        public string Company_URL { get; set; }

        readonly string href_params_template = "v=2&uin={0}&site=examplevendor&menu=yes";
        readonly string img_params_template = "p=2:{0}:{1}";

        public EmbeddedQQ(IMStatusTag imStatusTag)
            : base(imStatusTag)
        {
            IM_URL_HREF = "http://wpa.qq.com/msgrd";
            IM_URL_IMG = "http://wpa.qq.com/pa";
            Company_URL = "http://wpa.b.qq.com/cgi/wpa.php";
            IMName = "QQ";
        }

        public override string GeneratorEmbeddedHtml()
        {
            // A null tag also takes the badge path, which leaves the "{imid}" and "{hint}"
            // placeholders in the output.
            if (imStatusTag == null || string.IsNullOrEmpty(imStatusTag.Key))
            {
                fillUrlParams();
                return base.GeneratorEmbeddedHtml();
            }

            return string.Format("<script charset=\"utf-8\" type=\"text/javascript\" src=\"{0}?key={1}\"></script>", Company_URL, imStatusTag.Key);
        }

        private void fillUrlParams()
        {
            fillUrlParamsWithoutEncrypt();

        }

        private void fillUrlParamsWithoutEncrypt()
        {
            var qsAccount = imStatusTag == null ? "{imid}" : imStatusTag.QQ.Trim();

            var href_params = string.Format(href_params_template, qsAccount);

            // The image parameter embeds the account and the fixed number 41; for example, account
            // 12345 gives "p=2:12345:41".
            var img_params = string.Format(img_params_template, qsAccount, 41);

            IM_URL_IMG = string.Format("{0}?{1}", IM_URL_IMG, img_params);
            IM_URL_HREF = string.Format("{0}?{1}", IM_URL_HREF, href_params);
        }

    }
}
