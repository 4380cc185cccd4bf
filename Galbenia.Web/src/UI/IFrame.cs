/*
 * Builds the title, element id and page URL for a page that embeds another page in an iframe, and
 * stores them in Context under Title, ID and Url for the page template. Each value is read from
 * the query string first. Title and Url then fall back to bm when it is non-null, and Title and ID
 * have fixed defaults. A query-string Url is kept only when IsFrameUrl accepts it; otherwise it is
 * dropped and the bm value is used.
 */
using System;
using Galbenia.Web.Script;

namespace Galbenia.Web.UI
{
    /// <summary>
    /// IFrame
    /// </summary>
    /// <example>
    /// 实例将用IFrame将文件上传页面包括在自己的页面中，以实现与自己页面的交互性。
    /// <para>■相关文件</para>
    /// <list type="1">
    ///		<item><c>/Galbenia/IFrame.galbenia-hd</c></item>
    ///		<item><c>/Galbenia/IFrame.galbenia-hr</c></item>
    /// </list><para/>
    /// <para>■运行方法</para>
    /// <para>http://localhost/hd/Galbenia/IFrame.galbenia</para>
    /// <para>■参数列表</para>
    /// <list type="1">
    ///		<item>Id    － Iframe的id值，默认为“__mainIFrame”</item>
    ///		<item>Title － Iframe的标题，该值将同时被显示在窗口标题栏和标签页范围内，省略时为“嵌入IFrame”</item>
    ///		<item>Url   － 要加载的页面URL</item>
    /// </list>
    /// <para>■设置文件</para>
    /// <para><see cref="Galbenia.Web.Script.PageSettingHandler"/></para>
    /// <para>■备注</para>
    /// <para>此页面输出的HTML必须自己重新定义，形式如下：</para>
    /// <para><![CDATA[<body><div id="global_region_parent" class="region_parent" style="height:100%"></div></body>]]></para>
    /// </example>
    public class IFrame : Page {

        public override void Initialize() {
            base.Initialize();

            // Title is taken from the query string, then bm["Title"], then the fixed default, so
            // an empty query value counts as absent.
            string title = Request.QueryString["Title"];
            if (string.IsNullOrEmpty(title)) {
                title = (bm != null ? bm["Title"].ToString() : string.Empty);
            }
            if (string.IsNullOrEmpty(title)) {
                title = "嵌入IFrame";
            }
            this.Context["Title"] = title;

            string id = Request.QueryString["Id"];
            if (string.IsNullOrEmpty(id)) {
                id = "__mainIFrame";
            }
            string url = Request.QueryString["Url"];
            // A rejected URL is set to null so that the next step replaces it with bm["Url"]
            // instead of rendering it.
            if (!string.IsNullOrEmpty(url) && !IsFrameUrl(url)) {
                url = null;
            }
            if (string.IsNullOrEmpty(url)) {
                url = (bm != null ? bm["Url"].ToString() : string.Empty);
            }
            this.Context["ID"] = id;
            this.Context["Url"] = url;
        }

        private static bool IsFrameUrl(string url) {
            string value = url.Trim();
            int colon = value.IndexOf(':');
            int separator = value.IndexOfAny(new char[] { '/', '?', '#' });
            if (colon < 0 || (separator >= 0 && separator < colon)) {
                return true;
            }
            Uri uri;
            if (!Uri.TryCreate(value, UriKind.Absolute, out uri)) {
                return false;
            }
            return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
        }
    }
}
