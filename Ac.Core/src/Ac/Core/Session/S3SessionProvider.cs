/*
 * Implements ISessionProvider on the ASP.NET session, reading tenant ID, user ID, connection
 * string and login details under the key names that S3SessionSettings loads. Each read returns
 * null when there is no HTTP context, no session or no stored value.
 */
using Ac.Model.System;
using System.Web;

namespace Ac.Core.Session
{
    public class S3SessionProvider : ISessionProvider
    {
        public string GetAccountID()
        {
            return SessionTools.GetValue<string>(S3SessionSettings.SessionTenantIdKey);
        }

        public LoginUserModel GetLoginUserInfo()
        {
            if (HttpContext.Current == null || HttpContext.Current.Session == null)
            {
                return null;
            }
            else
            {
                if (HttpContext.Current.Session[S3SessionSettings.SessionUserInfo] != null)
                {
                    // The stored object is converted to JSON and back rather than cast, yielding a
                    // LoginUserModel built from its stored fields.
                    return JsonTools.JsonToObject<LoginUserModel>(JsonTools.ToJson(HttpContext.Current.Session[S3SessionSettings.SessionUserInfo]));
                }
                return null;
            }
        }

        public string GetUserConnectionString()
        {
            return SessionTools.GetValue<string>(S3SessionSettings.SessionConnectionKey);
        }

        public string GetUserID()
        {
            return SessionTools.GetValue<string>(S3SessionSettings.SessionUserKey);
        }
    }
}
