/*
 * Contract for reading all digit-precision settings as TypeName, Digits and SupplyZero entries.
 */
using Ac.Model.System;
using System.Collections.Generic;

namespace Ac.IBusiness.Config
{
    /// <summary>
    /// 数字精度配置
    /// </summary>
    public interface IDigitConfigurationService
    {
        List<Ac_Digit_Configuration_Dto> Getlist();
    }
}
