using Ac.Core.Cache;
using Ac.Core.Cache.Models;
using Ac.Model.System;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Install.Tests;
using Xunit;

namespace Ac.Tests
{
    /// <summary>
    /// SQL Server cannot run here: each statement is followed up to where it leaves Ac.Core, the SqlSugar
    /// Aop hooks that DbManger sets on the tenant connection, which hand it (parameters inlined) to
    /// DbSqlLogProvider's text log (AcSqlTxtLogEnable). The statement then fails on the closed port of the
    /// tenant connection.
    /// </summary>
    [Collection("Ac")]
    public class DbMangerTests
    {
        /// <summary>
        /// Runs each statement (it fails: no server) and gives what the SQL text logs got meanwhile.
        /// </summary>
        internal static string SqlLog(params Action[] actions)
        {
            return LogDuring(() =>
            {
                foreach (var action in actions)
                    Assert.ThrowsAny<Exception>(action);
            });
        }

        /// <summary>
        /// Gives what the SQL text logs got while run ran: the executed hook writes to SqlInfo, the error
        /// hook to SqlError (a log that nothing was written to yet has no file).
        /// </summary>
        static string LogDuring(Action run)
        {
            var files = new[] { "SqlInfo", "SqlError" }.Select(kind => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", kind, DateTime.Now.ToString("yyyyMMdd") + ".log")).ToArray();
            var starts = files.Select(file => File.Exists(file) ? new FileInfo(file).Length : 0).ToArray();
            run();
            return string.Concat(files.Select((file, i) =>
            {
                if (!File.Exists(file))
                    return "";
                using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var reader = new StreamReader(stream))
                {
                    stream.Position = starts[i];
                    return reader.ReadToEnd();
                }
            }));
        }

        static void Cached<T>(Type cache, T data)
        {
            var container = (Lazy<Dictionary<long, T>>)cache.GetField("Container", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            container.Value[LoginUserInfo.AccountID] = data;
        }

        [Fact]
        public void DbManger_hands_the_statements_of_the_session_tenant_to_SqlSugar()
        {
            using (AcTestContext.UserSession(5, null, 8))
                Assert.Equal(AcTestContext.TenantConnection(8), DbManger.BizDb.CurrentConnectionConfig.ConnectionString);
            using (AcTestContext.UserSession())
            {
                Assert.Equal(AcTestContext.TenantConnection(7), DbManger.BizDb.CurrentConnectionConfig.ConnectionString);
                Assert.Equal("SELECT [Sid],[FYear],[FMonth],[FbeginData],[FEndData],[IsCurrent],[IsCurrentCashier],[Id] FROM [Ac_Bas_Period] WHERE ( [FYear] = 2024 )",
                    DbManger.Queryable<Ac_Bas_Period_Db>().Where(p => p.FYear == 2024).ToSqlString());

                var config = new Ac_Sys_Config_Db { Id = 1, ConfigKey = "k" };
                var log = SqlLog(
                    () => DbManger.Insertable(config),
                    () => DbManger.InsertableList(new List<Ac_Sys_Config_Db> { config }),
                    () => DbManger.Updateable(config),
                    () => DbManger.Updateable<Ac_Bas_Period_Db>(p => new Ac_Bas_Period_Db { IsCurrent = false }, p => p.Sid == 2),
                    () => DbManger.GetList<Ac_Bas_Period_Db>(11L, 12L),
                    () => DbManger.Deleteable<Ac_Bas_Period_Db>(11L),
                    () => DbManger.Deleteable("Ac]Log", "Sid = @Sid", new { Sid = 2 }),
                    () => DbManger.TruncateTable<Ac_Bas_Period_Db>(),
                    () => DbSqlFun.CreateAccountTypeId(1, "1001"));
                // A statement that failed is logged as an error only.
                Assert.DoesNotContain("TenantId：7,User: 5,", log);
                Assert.Contains("TenantId：7,User:5,Message：", log);
                // Null properties are left out of a single insert but written in a list insert.
                Assert.Contains("INSERT INTO [Ac_Sys_Config] ([ConfigKey],[Id]) VALUES(N'k',1)", log);
                Assert.Contains("INSERT INTO [Ac_Sys_Config] ([ConfigKey],[ConfigValue],[Id]) VALUES(N'k',NULL,1)", log);
                Assert.Contains("UPDATE [Ac_Sys_Config] SET [ConfigKey]=N'k',[ConfigValue]=NULL WHERE [Id]=1", log);
                Assert.Contains("UPDATE [Ac_Bas_Period] SET [IsCurrent]=0 WHERE ( [Sid] = 2 )", log);
                Assert.Contains("FROM [Ac_Bas_Period] WHERE ( [Id] IN (11,12) )", log);
                Assert.Contains("DELETE FROM [Ac_Bas_Period] WHERE ( [Id] IN (11) )", log);
                Assert.Contains("DELETE FROM [Ac]]Log] WHERE Sid = 2", log);
                Assert.Contains("TRUNCATE TABLE [Ac_Bas_Period]", log);
                Assert.Contains("WHERE  Sid= 2 AND TypeId = N'1001' AND AcType = 1", log);
            }
            // A statement that ran is logged with the time it took, under the user who ran it.
            using (var server = new TdsRecorder())
            {
                using (AcTestContext.UserSession(5, null, 10, server.ConnectionString("AcTenant10")))
                    Assert.NotNull(DbManger.BizDb);
                using (AcTestContext.UserSession(6, null, 10, server.ConnectionString("AcTenant10")))
                {
                    var log = LogDuring(() => DbManger.TruncateTable<Ac_Bas_Period_Db>());
                    Assert.Contains("TenantId：10,User: 6,Time：", log);
                    Assert.DoesNotContain("Time：0，", log);
                    Assert.Contains("TRUNCATE TABLE [Ac_Bas_Period]", log);
                }
            }
        }

        [Fact]
        public void The_caches_load_the_account_rows_through_DbManger_and_the_business_services()
        {
            using (AcTestContext.UserSession())
            {
                // Another test may have filled these two caches for the same account.
                CacheManager.InvalidCurrency();
                CacheManager.InvalidDigitDigitConfiguration();
                var log = SqlLog(
                    () => CachePeriod.GetData(3),
                    () => CacheCashierPeriod.GetData(3),
                    () => CacheCashierCurrentPeriod.GetData(3),
                    () => CacheCurrency.Data.ToString(),
                    () => CacheDigit.Data.ToString(),
                    () => CacheFinancialParameterSetting.Data.ToString(),
                    () => CacheSysConfig.Data.ToString());
                Assert.Contains("FROM [Ac_Bas_Period]", log);
                Assert.Contains("LEFT JOIN [Ac_Bas_Period]", log);
                Assert.Contains("FROM [Ac_Bas_Currency]", log);
                Assert.Contains("FROM [Ac_Digit_Configuration]", log);
                Assert.Contains("FROM [Ac_Config_Financial_Parameter]", log);
                Assert.Contains("FROM [Ac_Sys_Config]", log);
            }
        }

        [Fact]
        public void Amounts_are_rounded_and_converted_with_the_account_digit_and_currency_settings()
        {
            using (AcTestContext.UserSession())
            {
                // The rows the tenant database would give, as the caches keep them.
                Cached(typeof(CacheDigit), new Dictionary<string, Ac_Digit_Configuration_Dto>
                {
                    ["total"] = new Ac_Digit_Configuration_Dto { TypeName = "total", Digits = 2, SupplyZero = true },
                    ["price"] = new Ac_Digit_Configuration_Dto { TypeName = "price", Digits = 4, SupplyZero = false }
                });
                Cached(typeof(CacheCurrency), new List<Ac_Bas_Currency_Dto>
                {
                    new Ac_Bas_Currency_Dto { cid = 2, basistype = 0, rate = 8m },
                    new Ac_Bas_Currency_Dto { cid = 3, basistype = 1, rate = 0.2m }
                });

                Assert.Equal("1.50", 1.499m.ToTotal().ToString());
                Assert.Equal("1.2", 1.20004m.ToPrice().ToString());
                Assert.Equal("-2.35", (-2.345m).ToTotal().ToString());
                Assert.Equal(12.5m, 100m.ToTotalY(2));
                Assert.Equal(800m, 100m.ToTotalB(2));
                Assert.Equal(20m, 100m.ToTotalY(3));
                Assert.Equal(500m, 100m.ToTotalB(3));
                Assert.Equal(100.123m, 100.123m.ToTotalB(1));

                CacheManager.InvalidDigitDigitConfiguration();
                Assert.Contains("FROM [Ac_Digit_Configuration]", SqlLog(() => 1m.ToTotal()));
            }
        }
    }
}
