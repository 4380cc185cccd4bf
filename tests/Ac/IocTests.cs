/*
 * Checks that IocManager picks the S3 implementations of its services, as the configured system
 * type selects them, and that the master connection read from Script\acs.dat (written by
 * AcTestContext) becomes a SQL Server connection string.
 */
using Ac.Business.BasicSet.BaseInfo;
using Ac.Business.Config;
using Ac.Core.Db;
using Ac.Core.Db.DbMasterProvider;
using Ac.Core.Session;
using Ac.IBusiness.BasicSet.BaseInfo;
using Ac.IBusiness.Config;
using System;
using Xunit;

namespace Ac.Tests
{
    [Collection("Ac")]
    public class IocTests
    {
        [Fact]
        public void Resolve_builds_the_container_from_AcSourceType_and_the_business_assemblies()
        {
            // Every type expected below depends on this S3 setting.
            Assert.Equal(SystemType.S3, AppSettings.AcSystemType);
            // Ac.Business.TypeS (S3) and Ac.Business are loaded by name; the S3 providers come from Ac.Core.
            var currency = IocManager.Resolve<ICurrencyService>();
            Assert.IsType<CurrencyService>(currency);
            Assert.IsType<DigitConfigurationService>(IocManager.Resolve<IDigitConfigurationService>());
            Assert.IsType<S3SessionProvider>(IocManager.Resolve<ISessionProvider>());
            Assert.IsType<S3DbMasterProvider>(IocManager.Resolve<IDbMasterProvider>());
            Assert.IsType<DbSqlLogProvider>(IocManager.Resolve<ISqlLogProvider>());
            // A second Resolve returns a new instance, so these services are not shared.
            Assert.NotSame(currency, IocManager.Resolve<ICurrencyService>());
        }

        [Fact]
        public void The_master_connection_is_read_from_Script_acs_dat_as_a_SQL_Server_connection_string()
        {
            var model = IocManager.Resolve<IDbMasterProvider>().GetDbConnectionInfo();
            // Each attribute of the Connection element maps to a key: source to Data Source,
            // dbname to Initial Catalog, username to User ID and pwd to Password.
            Assert.Equal("Data Source=127.0.0.1;User ID=sa;Password=p@ss;Initial Catalog=AcMaster;Persist Security Info=False;",
                DbManger.ToConnectionString(model));
        }
    }
}
