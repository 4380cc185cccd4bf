using SqlSugar;

namespace Ac.Core.Cache.Models
{
    /// <summary>
    /// 财务参数: one ConfigKey/ConfigValue row per parameter (bool values are "0"/"1").
    /// </summary>
    [SugarTable("Ac_Config_Financial_Parameter")]
    public class Ac_Config_Financial_Parameter_Db : BaseDb
    {
        public string ConfigKey { get; set; }
        public string ConfigValue { get; set; }
    }
}
