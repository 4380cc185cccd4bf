using Ac.Model.System;
using System;
using System.Configuration;
using System.Data.SqlClient;

namespace Ac.Core.Db.DbMasterProvider
{
    public partial class AcDbMasterProvider
    {
        /// <summary>
        /// Reads the master database from the connectionStrings entry "AcMaster" of the configuration.
        /// </summary>
        public DbConnectionModel GetDbConnectionInfo() => FromConnectionStrings("AcMaster");

        /// <summary>
        /// The master database of a connectionStrings entry, in the model the providers hand out.
        /// </summary>
        internal static DbConnectionModel FromConnectionStrings(string name)
        {
            var setting = ConfigurationManager.ConnectionStrings[name];
            if (setting == null)
                throw new Exception("未找到主库配置");
            var builder = new SqlConnectionStringBuilder(setting.ConnectionString);
            return new DbConnectionModel
            {
                Server = builder.DataSource,
                Name = builder.InitialCatalog,
                UserName = builder.UserID,
                Password = builder.Password
            };
        }
    }
}
