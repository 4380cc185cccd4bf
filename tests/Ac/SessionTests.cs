/*
 * Checks that the logged-in user's id, name, account, system id, tenant connection, session values
 * and permission flags are all read from the current session, and that a session without a user,
 * or no request at all, gives empty defaults. Each using block scopes one session, so the
 * assertions inside it see only that session's values.
 */
using Ac.Core.Session;
using Ac.Model.Enum.Permission;
using System;
using System.Collections.Generic;
using Xunit;

namespace Ac.Tests
{
    [Collection("Ac")]
    public class SessionTests
    {
        [Fact]
        public void The_current_user_and_permissions_come_from_the_session()
        {
            // User 5 is given only the voucher-add permission, so the connection string is
            // expected to be the tenant connection for account 7.
            using (AcTestContext.UserSession(5, new[] { (int)Limit.Limit_Voucher_Add }))
            {
                Assert.True(LoginUserInfo.IsLogin);
                Assert.Equal(5, LoginUserInfo.UserID);
                Assert.Equal("张三", LoginUserInfo.FullName);
                Assert.Equal(7, LoginUserInfo.AccountID);
                // SID 0 in the session means system 2.
                Assert.Equal(2, LoginUserInfo.Sid);
                Assert.Equal("5", new S3SessionProvider().GetUserID());
                Assert.Equal(AcTestContext.TenantConnection(7), new S3SessionProvider().GetUserConnectionString());

                SessionTools.SetValue("HasPeriod", true);
                Assert.True(SessionTools.GetValue<bool>("HasPeriod"));
                // While HasPeriod is true the prompt returns without throwing; after the key is
                // removed it throws, so the check reads the session on every call.
                CustomError.NoPeriodInformationPrompt();
                SessionTools.Remove("HasPeriod");
                Assert.Equal("请先设置总账期间信息", Assert.Throws<Exception>(() => CustomError.NoPeriodInformationPrompt()).Message);

                // Only the permission id passed to UserSession is granted, so another voucher
                // permission reads false.
                Assert.True(UserPermission.Limit_Voucher_Add);
                Assert.False(UserPermission.Limit_Voucher_Delete);
            }
        }

        [Fact]
        public void User_2_has_every_permission_and_a_session_without_user_has_none()
        {
            // User 2 is given no permission list, yet every flag checked reads true.
            using (AcTestContext.UserSession(2))
            {
                Assert.True(UserPermission.Limit_Voucher_Delete);
                Assert.True(UserPermission.Limit_CashierFundDailyReport_Export);
            }
            // This session holds an empty permission array and no user, so the user reads as
            // logged out with id 0 and no login info.
            using (AcTestContext.Session(new Dictionary<string, object> { ["AcUserLimitPermission"] = new int[0] }))
            {
                Assert.False(LoginUserInfo.IsLogin);
                Assert.Equal(0, LoginUserInfo.UserID);
                Assert.Null(new S3SessionProvider().GetLoginUserInfo());
                Assert.False(UserPermission.Limit_Voucher_Add);
            }
            // Outside a request the session tools give defaults and drop writes.
            SessionTools.SetValue("x", 1);
            Assert.Equal(0, SessionTools.GetValue<int>("x"));
        }
    }
}
