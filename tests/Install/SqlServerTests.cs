using System;
using System.Data;
using System.IO;
using DBUtility;
using WELRENIX;
using Xunit;

namespace Install.Tests
{
    /// <summary>SQL Server cannot run here: the jobs are followed up to the SQL they hand to DbHelperSQL.</summary>
    public class SqlServerTests
    {
        public SqlServerTests()
        {
            // {0} is filled with a database name per field. Connect Timeout=1 keeps each failed
            // connection to about a second.
            string unreachable = "server=127.0.0.1," + InstallJobTests.FreePort() + ";database={0};uid=sa;pwd=x;Connect Timeout=1";
            DbHelperSQL.connectionString = string.Format(unreachable, "ZT001");
            DbHelperSQL.connectionStringtext = string.Format(unreachable, "master");
            DbHelperSQL.connectionStringtextSqlNew = string.Format(unreachable, "RalmevelSystemData");
        }

        [Fact]
        public void MigrationHelpersHandOverTheirSql()
        {
            WELRENIX.Install install = new WELRENIX.Install();

            // AddColumn returns the SQL it built even though running it fails.
            string sql = install.AddColumn("Belrator_Sysdata", "Remark", "VARCHAR(100)", "DEFAULT ''", "HHERPSC_10_6");

            // The ALTER is guarded by a lookup of the column in the user table (xtype 'U').
            Assert.Contains("a.name='Belrator_Sysdata' And a.xtype='U' and b.name='Remark'", sql);
            Assert.Contains("ALTER TABLE Belrator_Sysdata ADD Remark VARCHAR(100) DEFAULT ''", sql);
            Assert.Contains("UPDATE  Belrator_Sysdata SET Remark='' WHERE Remark IS NULL", install.UpdateColumnDefault("Belrator_Sysdata", "Remark", "varchar", "HHERPSC_10_6"));
            // SySAddColumn qualifies the table with the database it is given, here ZT002.dbo.
            Assert.Contains("ALTER TABLE ZT002.dbo.sysdata ADD Flag INT DEFAULT 0", install.SySAddColumn("sysdata", "Flag", "INT", "DEFAULT 0", "ZT002", "HHERPSC_10_6"));
            // the failed statement is logged under the edition it was run for
            string log = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", DateTime.Now.ToString("yyyy-MM-dd") + ".log"));
            // The log file is Log/yyyy-MM-dd.log under the base directory, named by today's date.
            Assert.Contains("HHERPSC_10_6执行SQL失败", log);
        }

        [Fact]
        public void ProcedureScriptsAreNamedWithoutTheirExtension()
        {
            string folder = Path.Combine(Path.GetTempPath(), "install-scripts-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "CMPR_Foo.sql"), "CREATE PROCEDURE PR_Foo @a VARCHAR(8000) AS SELECT @a");
            File.WriteAllText(Path.Combine(folder, "CMPR_BelratorActionServerDeviceList.sql"), "CREATE PROCEDURE PR_BelratorActionServerDeviceList AS SELECT 1");
            File.WriteAllText(Path.Combine(folder, "CMTRG_Belrator_ForCalmebexBillPosting.sql"), "-- trigger marker\r\nCREATE TRIGGER TRG_Belrator_ForCalmebexBillPosting ON T AFTER INSERT AS SELECT 1");
            try
            {
                using (TdsRecorder server = new TdsRecorder())
                {
                    // Recorder strings set Pooling=false, so each batch is recorded with the
                    // database it ran in.
                    DbHelperSQL.connectionString = server.ConnectionString("ZT001");
                    DbHelperSQL.connectionStringtextSqlNew = server.ConnectionString("RalmevelSystemData");
                    FileSystemInfo[] scripts = new DirectoryInfo(folder).GetFiles("CM*.sql");

                    Assert.True(new WELRENIX.Install().CreateSqlProcedure(scripts, scripts.Length, "CM", "CM"));
                    string[] sent = server.Batches;
                    // The drop guard names PR_Foo, the file name CMPR_Foo.sql without its "CM"
                    // prefix and ".sql" extension.
                    Assert.Contains(sent, b => b.StartsWith("ZT001: IF EXISTS") && b.Contains("OBJECT_ID(N'[PR_Foo]')"));
                    // No leftover dot from the extension may reach the object name.
                    Assert.DoesNotContain(sent, b => b.Contains("[PR_Foo.]"));
                    // the version query's row chose VARCHAR(MAX)
                    Assert.Contains("ZT001: CREATE PROCEDURE PR_Foo @a VARCHAR(MAX) AS SELECT @a\r\n", sent);
                    // this one goes to the system database
                    Assert.Contains(sent, b => b.StartsWith("RalmevelSystemData: IF EXISTS") && b.Contains("Drop procedure[dbo].[PR_BelratorActionServerDeviceList];"));
                    Assert.Contains("RalmevelSystemData: CREATE PROCEDURE PR_BelratorActionServerDeviceList AS SELECT 1\r\n", sent);
                    Assert.DoesNotContain(sent, b => b.Contains("trigger marker"));
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void TheFinanceDatabaseIsReadOnlyWhereItExists()
        {
            using (TdsRecorder server = new TdsRecorder())
            {
                // The chained assignment points both connectionString and
                // connectionStringtextSqlZT at the recorder.
                DbHelperSQL.connectionString = DbHelperSQL.connectionStringtextSqlZT = server.ConnectionString("ZT001");
                DbHelperSQL.connectionStringtext = server.ConnectionString("master");
                SetIntercalate store = new SetIntercalate();

                // Count is still 0 here, so every COUNT(*) the recorder answers gives 0.
                Assert.Equal("0", store.GetZTinfo("ZT001"));
                Assert.Equal("", store.GetGJPVersionForUpdate("ZT001"));
                Assert.Contains(server.Batches, b => b.Contains("where name='IndustryTradeSystem'"));
                // With the count at 0, the Account table is never queried.
                Assert.DoesNotContain(server.Batches, b => b.Contains("Account WHERE DbName"));

                // With Count at 1, the existence check finds IndustryTradeSystem and the Account
                // query is sent. The recorder answers that SELECT with no row, so the version is
                // still "".
                server.Count = 1;
                Assert.Equal("", store.GetGJPVersionForUpdate("ZT001"));
                Assert.Contains("ZT001: SELECT id FROM IndustryTradeSystem.dbo.Account WHERE DbName='ZT001'", server.Batches);
            }
        }

        [Fact]
        public void UnreachableServerGivesTheFailureValues()
        {
            WELRENIX.Install install = new WELRENIX.Install();
            SetIntercalate store = new SetIntercalate();

            Assert.False(install.IsOpen());
            Assert.False(install.IsNew());
            Assert.False(store.AddZTinfo("zt1", "账套1", "1", "HHERPSC_10_6", "华昊", "ZT001", ""));
            // ExecuteSql reports a failed connection as -10.
            Assert.Equal(-10, DbHelperSQL.ExecuteSql("UPDATE Belrator_Servers SET SqlDbs='ZT001'"));
            // sysdatabases gives an empty table, not an exception, when the server can't be
            // reached.
            Assert.Equal(0, store.sysdatabases().Rows.Count);
            Assert.ThrowsAny<Exception>(() => install.SQLServerVersionVerification());
        }
    }
}
