/*
 * One voucher import row. The Column attributes tie each string property to a sheet title, mark it
 * as required or conditionally required, and place it in the voucher header area or the entry
 * area.
 */
using Ac.Model.Attr;
using Ac.Model.System.Excel;

namespace Ac.Model.System.ExcelNew.Entity
{
    /// <summary>
    /// 凭证导入行
    /// </summary>
    public class Ac_Bill_Voucher_Import_Dto : ImportExportBase
    {
        [Column("凭证日期", Required = true, Area = "凭证")]
        public string VoucherDate { get; set; }
        [Column("凭证号", Required = true, Area = "凭证")]
        public string VoucherNo { get; set; }
        [Column("摘要", Required = true, Area = "分录")]
        public string Summary { get; set; }
        [Column("科目编码", Required = true, Area = "分录")]
        public string AccountCode { get; set; }
        /// <summary>
        /// Debit and Credit are only conditionally required, and they are right-aligned where the
        /// other columns keep the default left.
        /// </summary>
        [Column("借方金额", RequiredCondition = true, Area = "分录", TextAlign = "right")]
        public string Debit { get; set; }
        [Column("贷方金额", RequiredCondition = true, Area = "分录", TextAlign = "right")]
        public string Credit { get; set; }
    }
}
