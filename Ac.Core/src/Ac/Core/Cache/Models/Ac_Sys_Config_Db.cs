using SqlSugar;

namespace Ac.Core.Cache.Models
{
    /// <summary>
    /// 系统配置: one ConfigKey/ConfigValue row per setting.
    /// </summary>
    [SugarTable("Ac_Sys_Config")]
    public class Ac_Sys_Config_Db : BaseDb
    {
        public string ConfigKey { get; set; }
        public string ConfigValue { get; set; }
    }
}
