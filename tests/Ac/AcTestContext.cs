using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.SessionState;
using Xunit;

namespace Ac.Tests
{
    /// <summary>
    /// Every test class is in this one collection: they share Ac.Core's static state and run one after another.
    /// </summary>
    [CollectionDefinition("Ac")]
    public class AcCollection : ICollectionFixture<AcCollection.Cleanup>
    {
        public class Cleanup : IDisposable
        {
            public Cleanup()
            {
                AcTestContext.Touch();
            }

            /// <summary>
            /// Script\acs.dat lies outside the output folder ("bin" is cut out of its path): remove it afterwards.
            /// </summary>
            public void Dispose()
            {
                Directory.Delete(AcTestContext.ScriptFolder, true);
            }
        }
    }

    /// <summary>
    /// What the program has around Ac.Core: a request with session state, and the master database file
    /// Script\acs.dat that S3DbMasterProvider reads from the application folder with the "bin" folder removed.
    /// </summary>
    internal static class AcTestContext
    {
        public static readonly string ScriptFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory.Replace(Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar, Path.DirectorySeparatorChar.ToString()), "Script");

        static AcTestContext()
        {
            // On Mono the first HttpRequest starts HttpRuntime, which routes ConfigurationManager through the web
            // configuration of the hosting web application. A test has none (reads fail once an HttpContext is
            // current), so the test's own configuration file is put back as the configuration system.
            if (Type.GetType("Mono.Runtime") != null)
            {
                new HttpRequest("", "http://127.0.0.1/", "");
                var manager = typeof(ConfigurationManager);
                manager.GetMethod("ChangeConfigurationSystem", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new[] { Activator.CreateInstance(manager.Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true) });
            }
            WriteAcsDat("<Config><Connection source=\"127.0.0.1\" dbname=\"AcMaster\" username=\"sa\" pwd=\"p@ss\" /></Config>");
        }

        public static void Touch()
        {
        }

        /// <summary>
        /// The file format: the XML bytes with the high bit flipped, up to a carriage return; the rest is ignored.
        /// </summary>
        public static void WriteAcsDat(string xml)
        {
            Directory.CreateDirectory(ScriptFolder);
            var bytes = Encoding.ASCII.GetBytes(xml).Select(b => (byte)(b ^ 128)).Concat(new byte[] { 13, 10, 0x41 });
            File.WriteAllBytes(Path.Combine(ScriptFolder, "acs.dat"), bytes.ToArray());
        }

        public static IDisposable Session(IDictionary<string, object> values)
        {
            var context = new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("s", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            foreach (var value in values)
                context.Session[value.Key] = value.Value;
            HttpContext.Current = context;
            return new Reset();
        }

        /// <summary>
        /// The session of a logged-in user of a tenant (account), whose database is on a closed local port
        /// unless a connection string is given.
        /// </summary>
        public static IDisposable UserSession(int userId = 5, object permissions = null, int accountId = 7, string connectionString = null)
        {
            connectionString = connectionString ?? TenantConnection(accountId);
            return Session(new Dictionary<string, object>
            {
                ["userinfo"] = new { UserID = userId, FullName = "张三", AccountID = accountId, SID = 0, ConnectionString = connectionString },
                ["userid"] = userId.ToString(),
                ["connectionString"] = connectionString,
                ["AcUserLimitPermission"] = permissions
            });
        }

        public static string TenantConnection(int accountId)
        {
            return "Data Source=127.0.0.1,9;Initial Catalog=AcTenant" + accountId + ";User ID=sa;Password=p;Connect Timeout=1;Pooling=false";
        }

        private class Reset : IDisposable
        {
            public void Dispose()
            {
                HttpContext.Current = null;
            }
        }
    }
}
