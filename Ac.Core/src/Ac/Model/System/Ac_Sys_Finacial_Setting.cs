namespace Ac.Model.System
{
    /// <summary>
    /// 财务参数设置, filled by ToEntity from the ConfigKey/ConfigValue rows of Ac_Config_Financial_Parameter.
    /// </summary>
    public class Ac_Sys_Finacial_Setting
    {
    }
}
