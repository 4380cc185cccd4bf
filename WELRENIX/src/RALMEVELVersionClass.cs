using DBUtility;//Please add references
using System.Data.OleDb;
namespace WELRENIX
{
    public class RALMEVELVersionClass
    {
        /// <summary>
        /// These are public static and not readonly, so any caller can overwrite them.
        /// </summary>
        public static string SerVer = "V2.5.0";//服务端的软件版本号

        public static string SerEdition = "2025.11.17";//服务端的服务器上的线上版本好
    }
}
