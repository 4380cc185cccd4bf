namespace Galbenia.Web
{
    /// <summary>
    /// The context of the request being served.
    /// </summary>
    public static class Context
    {
        public static System.Web.HttpContext HttpContext
        {
            get { return System.Web.HttpContext.Current; }
        }
    }
}
