namespace Ac.Model.System
{
    /// <summary>
    /// 数据库连接信息 (SQL Server: server, database name, login and password).
    /// </summary>
    public class DbConnectionModel
    {
        public string Server { get; set; }
        public string Name { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
