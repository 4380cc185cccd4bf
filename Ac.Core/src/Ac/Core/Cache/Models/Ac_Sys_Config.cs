namespace Ac.Core.Cache.Models
{
    /// <summary>
    /// 系统配置, filled by ToEntity from the ConfigKey/ConfigValue rows of Ac_Sys_Config.
    /// </summary>
    public class Ac_Sys_Config
    {
    }
}
