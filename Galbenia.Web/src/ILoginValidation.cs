namespace Galbenia.Web
{
    /// <summary>
    /// Login check of pages and web methods: null when the request may go on, else the login
    /// information with the error to report.
    /// </summary>
    public interface ILoginValidation
    {
        BusinessLoginInfo CheckHasLogin(LoginValidationInfo validationInfo);

        BusinessLoginInfo CheckHasLogin(System.Web.HttpContext context, bool needLogin, bool isAsyncRequest, object data = null);
    }
}
