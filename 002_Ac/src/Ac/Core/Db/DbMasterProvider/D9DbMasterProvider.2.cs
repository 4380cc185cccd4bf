using Ac.Model.System;
using System;
using System.Configuration;
using System.Data.SqlClient;

namespace Ac.Core.Db.DbMasterProvider
{
    public partial class D9DbMasterProvider
    {
        /// <summary>
        /// Reads the master database from the connectionStrings entry "D9Master" of the configuration.
        /// </summary>
        public DbConnectionModel GetDbConnectionInfo()
        {
            var setting = ConfigurationManager.ConnectionStrings["D9Master"];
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
