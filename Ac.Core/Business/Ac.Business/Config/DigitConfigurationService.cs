/*
 * Loads every row of the tenant's digit-precision table and returns them as DTOs. The mapping
 * drops the BaseDb Id because the DTO has no such property.
 */
using Ac.IBusiness.Config;
using Ac.Model.System;
using SqlSugar;
using System;
using System.Collections.Generic;

namespace Ac.Business.Config
{
    /// <summary>
    /// 数字精度配置: the rows of the tenant's Ac_Digit_Configuration table.
    /// </summary>
    public class DigitConfigurationService : IDigitConfigurationService
    {
        public List<Ac_Digit_Configuration_Dto> Getlist()
        {
            // There is no filter or ordering, so rows come back in database order, and the list is
            // empty when the table has none.
            return DbManger.GetList<Ac_Digit_Configuration_Db>().MappingList<Ac_Digit_Configuration_Dto>();
        }
    }

    [SugarTable("Ac_Digit_Configuration")]
    public class Ac_Digit_Configuration_Db : BaseDb
    {
        public string TypeName { get; set; }
        public int Digits { get; set; }
        public bool SupplyZero { get; set; }
    }
}
