using System;

namespace Galbenia.Web.Api
{
    /// <summary>
    /// Api账号实体对象
    /// </summary>
    [Serializable]
    public class ApiInfoDto
    {
       
        /// <summary>
        /// 应用ID
        /// </summary>
        public string AppID { get; set; }
        /// <summary>
        /// 应用密钥
        /// </summary>
        public string AppSecret { get; set; }
        /// <summary>
        /// 服务端公钥
        /// </summary>
        public string ServerPublicKey { get; set; }
        /// <summary>
        /// 服务端私钥
        /// </summary>
        public string ServerPrivateKey { get; set; }
        /// <summary>
        /// 客户端公钥
        /// </summary>
        public string ClientPublicKey { get; set; }
        /// <summary>
        /// AES密钥
        /// </summary>
        public string AESKey { get; set; }
        /// <summary>
        /// AES向量
        /// </summary>
        public string AESIV { get; set; }
        /// <summary>
        /// Token and its expiry start null; TokenExpireDate stays null until an expiry is assigned.
        /// </summary>
        public string Token { get; set; }
        /// <summary>
        /// The other defaults are YunCID "0", AGuid empty and ApiUseID 0, applied when an instance
        /// is constructed.
        /// </summary>
        public DateTime? TokenExpireDate { get; set; }
        /// <summary>
        /// 误判网络异常的问题
        /// </summary>
        public string YunCID { get; set; } = "0";
        /// <summary>
        /// 设备编码
        /// </summary>
        public string AGuid { get; set; } = "";
        /// <summary>
        /// 应用绑定的数据库名
        /// </summary>
        public string DBName { get; set; }
        /// <summary>
        /// 绑定账号内部ID
        /// </summary>
        public int ApiUseID { get; set; } = 0;
    }
}
