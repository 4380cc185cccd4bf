/*
 * A tag that redirects the response to its Url, after converting it through context.ConvertUrl,
 * instead of writing any markup.
 */
namespace Galbenia.Web.Script.UI
{
    public class ServerRedirect : Tag
    {
        #region Fields (1) 

        private string url;

        #endregion Fields 

        #region Public Methods (1) 

        public override void DoTag(HtmlTextWriter writer)
        {
            // Only a null Url is rejected with MissingAttributeException; an empty Url is still
            // passed on to the redirect.
            if (url == null)
            {
                throw new MissingAttributeException("Url");
            }
            context.Response.Redirect(context.ConvertUrl(url), false);
        }

        #endregion Public Methods 

        #region Public Properties (1) 

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        #endregion Public Properties 

    }
}
