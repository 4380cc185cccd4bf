namespace Ac.Core.Db.DbMasterProvider
{
    public partial class D9DbMasterProvider
    {
        /// <summary>
        /// Reads the master database from the connectionStrings entry "D9Master" of the configuration.
        /// </summary>
        public Ac.Model.System.DbConnectionModel GetDbConnectionInfo() => AcDbMasterProvider.FromConnectionStrings("D9Master");
    }
}
