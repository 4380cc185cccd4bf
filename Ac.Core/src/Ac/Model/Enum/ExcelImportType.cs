/*
 * Kinds of Excel import, each with a display caption in its Description.
 */
using System.ComponentModel;

namespace Ac.Model.Enum
{
    /// <summary>
    /// Excel导入类型
    /// </summary>
    public enum ExcelImportType
    {
        [Description("凭证")]
        Voucher = 1
    }
}
