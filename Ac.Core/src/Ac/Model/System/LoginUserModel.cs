namespace Ac.Model.System
{
    /// <summary>
    /// 当前登录用户, as the session provider reads it from the session's user info.
    /// </summary>
    public class LoginUserModel
    {
        public int UserID { get; set; }
        public string FullName { get; set; }
        /// <summary>
        /// 业务帐套ID, also the SqlSugar ConfigId of the tenant connection.
        /// </summary>
        public int AccountID { get; set; }
        /// <summary>
        /// 帐套体制ID
        /// </summary>
        public int SID { get; set; }
        /// <summary>
        /// 业务库连接字符串
        /// </summary>
        public string ConnectionString { get; set; }
    }
}
