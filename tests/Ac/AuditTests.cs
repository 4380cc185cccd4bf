/*
 * Two checks on Ac.Core: a SQL log line names the tenant and the user of the session that runs the
 * statement, and ToHourMinuteSecond keeps the full hour count for a duration of a day or more
 * instead of wrapping it at 24.
 */
using Ac.Core.Cache.Models;
using System;
using Xunit;

namespace Ac.Tests
{
    /// <summary>Slips of the docs' lists, mended: each test fails on the code as first committed.</summary>
    [Collection("Ac")]
    public class AuditTests
    {
        [Fact]
        public void Sql_log_rows_name_the_user_who_runs_the_statement_not_the_first_user_of_the_tenant()
        {
            // User 5 of tenant 9 reaches the tenant connection first, so a log line that names
            // user 6 below shows the user is taken from the session running the statement.
            using (AcTestContext.UserSession(5, null, 9))
                Assert.Equal(AcTestContext.TenantConnection(9), DbManger.BizDb.CurrentConnectionConfig.ConnectionString);
            string log;
            using (AcTestContext.UserSession(6, null, 9))
                log = DbMangerTests.SqlLog(() => DbManger.TruncateTable<Ac_Bas_Period_Db>());
            Assert.Contains("TenantId：9,User:6,Message：", log);
        }

        [Fact]
        public void A_duration_of_a_day_or_more_keeps_all_its_hours()
        {
            // 86400000 ms is exactly 24 hours; 90061000 ms is 90061 s, that is 25 × 3600 = 90000 s
            // plus 61 s, giving 25 h, 1 min and 1 s.
            Assert.Equal("24小时 0分钟 0秒", 86400000d.ToHourMinuteSecond());
            Assert.Equal("25小时 1分钟 1秒", 90061000d.ToHourMinuteSecond());
        }
    }
}
