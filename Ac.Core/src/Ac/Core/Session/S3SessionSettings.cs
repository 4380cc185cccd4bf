/*
 * Loads the session key names, plus an admin ID, once from application settings through Galbenia's
 * AppSettings, with a fallback value given for each. Other session code reads these fields to find
 * its entries in the ASP.NET session.
 */
using Galbenia;

namespace Ac.Core.Session
{
    public static class S3SessionSettings
    {
        /// <summary>
        /// An integer with fallback 2, unlike the other fields, which are session key names.
        /// </summary>
        public static readonly int SessionAdminID;
        public static readonly string SessionUserInfo;
        public static readonly string SessionUserKey;
        public static readonly string SessionTenantIdKey;
        public static readonly string SessionDBNameKey;
        public static readonly string SessionConnectionKey;

        public static readonly string SessionOpManageKey;
        public static readonly string SessionDealerIDKey;
        public static readonly string SessionCompanyIDKey;

        /// <summary>
        /// Runs once before first use of the class, so later changes to the settings are not picked
        /// up by a running process.
        /// </summary>
        static S3SessionSettings()
        {
            SessionAdminID = Galbenia.Configuration.AppSettings.GetInt("CalmebexFx.Session.AdminID", 2);
            SessionUserInfo = Galbenia.Configuration.AppSettings.GetString("CalmebexFx.Session.UserInfo", "userinfo");
            SessionUserKey = Galbenia.Configuration.AppSettings.GetString("CalmebexFx.Session.UserID", "userid");
            SessionTenantIdKey = Galbenia.Configuration.AppSettings.GetString("CalmebexFx.Session.TenantID", "tenantid");
            SessionDBNameKey = Galbenia.Configuration.AppSettings.GetString("CalmebexFx.Session.DBName", "dbname");
            // The connection key uses a LogModule setting name, not a CalmebexFx one, so it is
            // configured apart from the others.
            SessionConnectionKey = Galbenia.Configuration.AppSettings.GetString("LogModule.ConnectionStringSessionVar", "connectionString");

            // The dealer and company keys are read from settings whose names end in
            // SessionDealerKey and SessionCustomerKey.
            SessionOpManageKey = Galbenia.Configuration.AppSettings.GetString("CalmebexFx.Session.OpManage", "isop");
            SessionDealerIDKey = Galbenia.Configuration.AppSettings.GetString("CalmebexFx.Session.SessionDealerKey", "DealerID");
            SessionCompanyIDKey = Galbenia.Configuration.AppSettings.GetString("CalmebexFx.Session.SessionCustomerKey", "CompanyID");
        }
    }
}
