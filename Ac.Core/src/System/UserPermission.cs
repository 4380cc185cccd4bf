/*
 * Exposes the logged-in web user's permissions as static boolean properties, each passing one
 * member of the Limit enum to the private Get method. Get returns true for every permission when
 * LoginUserInfo.UserID is 2. Otherwise it reads an int array from the ASP.NET session under the
 * key "AcUserLimitPermission" and reports whether that array holds the enum member's integer
 * value. Nothing is cached, so each property read repeats the user check and the session lookup.
 * The array must be in session before any property is read, and changes to it apply on the next
 * read.
 */
using Ac.Model.Config;
using Ac.Model.Enum.Permission;
using Ac.Model.VO.ACCOUNT;
using Ac.Model.VO.CASHIER;
using Ac.Model.VO.Voucher;
using Galbenia;
using System;
using System.Linq;
using System.Web;

namespace System
{
    /// <summary>
    /// 用户权限
    /// </summary>
    public sealed class UserPermission
    {
        /// <summary>
        /// 获取权限
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static bool Get(Limit value)
        {
            // The user-ID test runs before any session access. For the user whose ID is 2, every
            // property returns true even when no permission array is stored, and the requested
            // Limit value is never examined.
            if (LoginUserInfo.UserID==2)
            {
                // This early return skips the permission list entirely, so adding or removing
                // entries in the session array has no effect for this user.
                return true;
            }
            // Reads the permission list from the session key "AcUserLimitPermission", so a current
            // HTTP request with session state is required. If HttpContext.Current or its Session
            // is null, this line throws NullReferenceException. The explicit cast gives null when
            // the key is absent and throws InvalidCastException when the stored object is not an
            // int[], for example a List<int>.
            var i = (int[])System.Web.HttpContext.Current.Session["AcUserLimitPermission"];
            // A missing or empty list means the user has no permissions, so every property then
            // returns false. The Length test is only a shortcut, because Contains on an empty
            // array would also return false.
            if (i is null || i.Length == 0)
                return false;
            // Casts the enum to its underlying integer and scans the array with LINQ Contains, so
            // the order of the array and any duplicates in it do not matter. Example: with the
            // session array {3, 7}, a Limit member whose value is 7 gives true and one whose value
            // is 5 gives false. The stored integers must be the values the Limit enum defines, or
            // every check silently fails.
            return i.Contains((int)value);
        }

        #region 财务
        #region 初始化--财务参数设置
        /// <summary>
        /// 财务参数设置 - 查看
        /// </summary>
        public static bool Limit_FinancialParameterSetting_Query => Get(Limit.Limit_FinancialParameterSetting_Query);
        #endregion
        #region 初始化--账套管理
        /// <summary>
        /// 账套管理 - 查看
        /// </summary>
        public static bool Limit_Account_Query => Get(Limit.Limit_Account_Query);

        /// <summary>
        /// 账套管理 - 新增
        /// </summary>
        public static bool Limit_Account_Add => Get(Limit.Limit_Account_Add);

        /// <summary>
        /// 账套管理 - 修改
        /// </summary>
        public static bool Limit_Account_Update => Get(Limit.Limit_Account_Update);

        /// <summary>
        /// 账套管理 - 归类
        /// </summary>
        public static bool Limit_Account_Classify => Get(Limit.Limit_Account_Classify);

        /// <summary>
        /// 账套管理 - 停用
        /// </summary>
        public static bool Limit_Account_Stop => Get(Limit.Limit_Account_Stop);

        /// <summary>
        /// 账套管理 - 删除
        /// </summary>
        public static bool Limit_Account_Delete => Get(Limit.Limit_Account_Delete);

        /// <summary>
        /// 账套管理 - 打印
        /// </summary>
        public static bool Limit_Account_Print => Get(Limit.Limit_Account_Print);

        /// <summary>
        /// 账套管理 - 导出
        /// </summary>
        public static bool Limit_Account_Export => Get(Limit.Limit_Account_Export);
        #endregion
        #region 初始化--财务期初
        /// <summary>
        /// 财务期初 - 查看
        /// </summary>
        public static bool Limit_FinancialIni_Query => Get(Limit.Limit_FinancialIni_Query);

        /// <summary>
        /// 财务期初 - 修改
        /// </summary>
        public static bool Limit_FinancialIni_Update => Get(Limit.Limit_FinancialIni_Update);

        /// <summary>
        /// 财务期初 - 打印
        /// </summary>
        public static bool Limit_FinancialIni_Print => Get(Limit.Limit_FinancialIni_Print);

        /// <summary>
        /// 财务期初 - 导出
        /// </summary>
        public static bool Limit_FinancialIni_Export => Get(Limit.Limit_FinancialIni_Export);
        #endregion
        #region 初始化--会计期间设置
        /// <summary>
        /// 会计期间设置 - 查看
        /// </summary>
        public static bool Limit_PeriodSet_Query => Get(Limit.Limit_PeriodSet_Query);

        /// <summary>
        /// 会计期间设置 - 修改
        /// </summary>
        public static bool Limit_PeriodSet_Update => Get(Limit.Limit_PeriodSet_Update);
        #endregion
        #region 初始化--凭证模板
        /// <summary>
        /// 凭证模板 - 查看
        /// </summary>
        public static bool Limit_VoucherTemplate_Query => Get(Limit.Limit_VoucherTemplate_Query);

        /// <summary>
        /// 凭证模板 - 新增
        /// </summary>
        public static bool Limit_VoucherTemplate_Add => Get(Limit.Limit_VoucherTemplate_Add);

        /// <summary>
        /// 凭证模板 - 修改
        /// </summary>
        public static bool Limit_VoucherTemplate_Update => Get(Limit.Limit_VoucherTemplate_Update);

        /// <summary>
        /// 凭证模板 - 删除
        /// </summary>
        public static bool Limit_VoucherTemplate_Delete => Get(Limit.Limit_VoucherTemplate_Delete);

        /// <summary>
        /// 凭证模板 - 打印
        /// </summary>
        public static bool Limit_VoucherTemplate_Print => Get(Limit.Limit_VoucherTemplate_Print);

        /// <summary>
        /// 凭证模板 - 导出
        /// </summary>
        public static bool Limit_VoucherTemplate_Export => Get(Limit.Limit_VoucherTemplate_Export);
        #endregion
        #region 初始化--自定义项设置
        /// <summary>
        /// 自定义项设置 - 查看
        /// </summary>
        public static bool Limit_CustomItem_Query => Get(Limit.Limit_CustomItem_Query);

        /// <summary>
        /// 自定义项设置 - 新增
        /// </summary>
        public static bool Limit_CustomItem_Add => Get(Limit.Limit_CustomItem_Add);

        /// <summary>
        /// 自定义项设置 - 修改
        /// </summary>
        public static bool Limit_CustomItem_Update => Get(Limit.Limit_CustomItem_Update);

        /// <summary>
        /// 自定义项设置 - 删除
        /// </summary>
        public static bool Limit_CustomItem_Delete => Get(Limit.Limit_CustomItem_Delete);

        /// <summary>
        /// 自定义项设置 - 打印
        /// </summary>
        public static bool Limit_CustomItem_Print => Get(Limit.Limit_CustomItem_Print);

        /// <summary>
        /// 自定义项设置 - 导出
        /// </summary>
        public static bool Limit_CustomItem_Export => Get(Limit.Limit_CustomItem_Export);
        #endregion
        #region 初始化--结算方式设置
        /// <summary>
        /// 结算方式设置 - 查看
        /// </summary>
        public static bool Limit_SettlementMethod_Query => Get(Limit.Limit_SettlementMethod_Query);

        /// <summary>
        /// 结算方式设置 - 新增
        /// </summary>
        public static bool Limit_SettlementMethod_Add => Get(Limit.Limit_SettlementMethod_Add);

        /// <summary>
        /// 结算方式设置 - 修改
        /// </summary>
        public static bool Limit_SettlementMethod_Update => Get(Limit.Limit_SettlementMethod_Update);

        /// <summary>
        /// 结算方式设置 - 删除
        /// </summary>
        public static bool Limit_SettlementMethod_Delete => Get(Limit.Limit_SettlementMethod_Delete);

        /// <summary>
        /// 结算方式设置 - 打印
        /// </summary>
        public static bool Limit_SettlementMethod_Print => Get(Limit.Limit_SettlementMethod_Print);

        /// <summary>
        /// 结算方式设置 - 导出
        /// </summary>
        public static bool Limit_SettlementMethod_Export => Get(Limit.Limit_SettlementMethod_Export);
        #endregion
        #region 初始化--权限设置
        /// <summary>
        /// 权限设置 - 查看
        /// </summary>
        public static bool Limit_PermissionSet_Query => Get(Limit.Limit_PermissionSet_Query);
        #endregion
        #region 【期初完成】
        #region 期初完成
        /// <summary>
        /// Reads Limit.Limit_IniOpen through Get. Like every property in this class it is computed
        /// on each access, not stored, so checking it twice in one request does two session lookups
        /// and casts.
        /// </summary>
        public static bool Limit_IniOpen => Get(Limit.Limit_IniOpen);
        #endregion
        #region 反初始化完成
        /// <summary>
        /// This flag is checked on its own, separately from Limit_IniOpen. Holding the forward
        /// permission grants nothing here unless the session array also contains the integer of
        /// Limit.Limit_IniOpen_Reverse, or the user ID is 2.
        /// </summary>
        public static bool Limit_IniOpen_Reverse => Get(Limit.Limit_IniOpen_Reverse);
        #endregion
        #endregion
        #region 【系统特有】
        #region 数据重建账套
        /// <summary>
        /// Returns the result of Get for Limit.Limit_Sys_ReBuild. There is no extra check here
        /// beyond the user ID and the session array.
        /// </summary>
        public static bool Limit_Sys_ReBuild => Get(Limit.Limit_Sys_ReBuild);
        #endregion
        #region 年结
        /// <summary>
        /// Keeps the spelling AnnualValance used by the Limit enum member. The property reads that
        /// member by name, so renaming one without the other stops the code compiling.
        /// </summary>
        public static bool Limit_Sys_AnnualValance => Get(Limit.Limit_Sys_AnnualValance);
        #endregion

        #endregion
        #endregion
        #region 核算--凭证处理
        /// <summary>
        /// 凭证列表 - 查询
        /// </summary>
        public static bool Limit_VoucherFind => Get(Limit.Limit_VoucherFind);

        /// <summary>
        /// 凭证列表 - 新增
        /// </summary>
        public static bool Limit_Voucher_Add => Get(Limit.Limit_Voucher_Add);

        /// <summary>
        /// 凭证列表 - 修改
        /// </summary>
        public static bool Limit_Voucher_Update => Get(Limit.Limit_Voucher_Update);

        /// <summary>
        /// 凭证列表 - 凭证删除
        /// </summary>
        public static bool Limit_Voucher_Delete => Get(Limit.Limit_Voucher_Delete);

        /// <summary>
        /// 凭证列表 - 凭证打印
        /// </summary>
        public static bool Limit_Voucher_Print => Get(Limit.Limit_Voucher_Print);

        /// <summary>
        /// 凭证列表 - 凭证导出
        /// </summary>
        public static bool Limit_Voucher_Export => Get(Limit.Limit_Voucher_Export);

        /// <summary>
        /// 凭证列表 - 手工作废
        /// </summary>
        public static bool Limit_Voucher_Discard => Get(Limit.Limit_Voucher_Discard);

        /// <summary>
        /// 凭证列表 - 手工作废取消
        /// </summary>
        public static bool Limit_Voucher_Discard_Cancel => Get(Limit.Limit_Voucher_Discard_Cancel);

        /// <summary>
        /// 凭证列表 - 误操作作废
        /// </summary>
        public static bool Limit_Voucher_Error => Get(Limit.Limit_Voucher_Error);

        /// <summary>
        /// 凭证列表 - 误操作作废取消
        /// </summary>
        public static bool Limit_Voucher_Error_Cancel => Get(Limit.Limit_Voucher_Error_Cancel);

        /// <summary>
        /// 凭证列表 - 凭证审核
        /// </summary>
        public static bool Limit_Voucher_Audit => Get(Limit.Limit_Voucher_Audit);

        /// <summary>
        /// 凭证列表 - 凭证反审
        /// </summary>
        public static bool Limit_Voucher_Audit_Reverse => Get(Limit.Limit_Voucher_Audit_Reverse);

        /// <summary>
        /// 凭证列表 - 凭证签字
        /// </summary>
        public static bool Limit_Voucher_Sign => Get(Limit.Limit_Voucher_Sign);

        /// <summary>
        /// 凭证列表 - 凭证签字取消
        /// </summary>
        public static bool Limit_Voucher_Sign_Cancel => Get(Limit.Limit_Voucher_Sign_Cancel);

        /// <summary>
        /// 凭证列表 - 凭证记账
        /// </summary>
        public static bool Limit_Voucher_Book => Get(Limit.Limit_Voucher_Book);

        /// <summary>
        /// 凭证列表 - 凭证反记账
        /// </summary>
        public static bool Limit_Voucher_Book_Reverse => Get(Limit.Limit_Voucher_Book_Reverse);

        /// <summary>
        /// 凭证列表 - 红冲凭证
        /// </summary>
        public static bool Limit_Voucher_Red => Get(Limit.Limit_Voucher_Red);

        /// <summary>
        /// 凭证列表 - 凭证转账
        /// </summary>
        public static bool Limit_Voucher_Transfer => Get(Limit.Limit_Voucher_Transfer);

        /// <summary>
        /// 凭证列表 - 凭证结账
        /// </summary>
        public static bool Limit_Voucher_Closing => Get(Limit.Limit_Voucher_Closing);

        /// <summary>
        /// 凭证列表 - 使用统计
        /// </summary>
        public static bool Limit_Voucher_Using => Get(Limit.Limit_Voucher_Using);

        /// <summary>
        /// 凭证列表 - 汇率调整
        /// </summary>
        public static bool Limit_Voucher_Exchange => Get(Limit.Limit_Voucher_Exchange);

        /// <summary>
        /// 凭证列表 - 查看其他人凭证
        /// </summary>
        public static bool Limit_Voucher_LookOther => Get(Limit.Limit_Voucher_LookOther);

        /// <summary>
        /// 凭证列表 - 凭证结账反结账
        /// </summary>
        public static bool Limit_Voucher_Closing_Reverse => Get(Limit.Limit_Voucher_Closing_Reverse);

        /// <summary>
        /// 凭证列表 - 结转汇兑损益
        /// </summary>
        public static bool Limit_Voucher_Cost_Forward => Get(Limit.Limit_Voucher_Cost_Forward);

        /// <summary>
        /// 凭证列表 - 凭证断号整理
        /// </summary>
        public static bool Limit_Voucher_No_Sort => Get(Limit.Limit_Voucher_No_Sort);

        /// <summary>
        /// 出纳查询凭证 - 查看
        /// </summary>
        public static bool Limit_Cashier_Voucher_Query => Get(Limit.Limit_Cashier_Voucher_Query);

        /// <summary>
        /// 凭证列表 - 付款凭证关联资金计划单按钮
        /// </summary>
        public static bool Limit_Voucher_Source_Bill_Query => Get(Limit.Limit_Voucher_Source_Bill_Query);

        /// <summary>
        /// 凭证列表 - EXCEL凭证导入
        /// </summary>
        public static bool Limit_Voucher_Import => Get(Limit.Limit_Voucher_Import);
        #endregion
        #region 核算--账务报表
        #region 核算--账务报表--明细账
        /// <summary>
        /// 账务报表--明细账 - 查看
        /// </summary>
        public static bool Limit_Report_SubsidiaryLedgers_Query => Get(Limit.Limit_Report_SubsidiaryLedgers_Query);

        /// <summary>
        /// 账务报表--明细账 - 打印
        /// </summary>
        public static bool Limit_Report_SubsidiaryLedgers_Print => Get(Limit.Limit_Report_SubsidiaryLedgers_Print);

        /// <summary>
        /// 账务报表--明细账 - 导出
        /// </summary>
        public static bool Limit_Report_SubsidiaryLedgers_Export => Get(Limit.Limit_Report_SubsidiaryLedgers_Export);
        #endregion
        #region 核算--账务报表--总账
        /// <summary>
        /// 账务报表--总账 - 查看
        /// </summary>
        public static bool Limit_Report_GeneralLedger_Query => Get(Limit.Limit_Report_GeneralLedger_Query);

        /// <summary>
        /// 账务报表--总账 - 打印
        /// </summary>
        public static bool Limit_Report_GeneralLedger_Print => Get(Limit.Limit_Report_GeneralLedger_Print);

        /// <summary>
        /// 账务报表--总账 - 导出
        /// </summary>
        public static bool Limit_Report_GeneralLedger_Export => Get(Limit.Limit_Report_GeneralLedger_Export);
        #endregion
        #region 核算--账务报表--多栏账
        /// <summary>
        /// 账务报表--多栏账 - 查看
        /// </summary>
        public static bool Limit_Report_MultiLedger_Query => Get(Limit.Limit_Report_MultiLedger_Query);

        /// <summary>
        /// 账务报表--多栏账 - 打印
        /// </summary>
        public static bool Limit_Report_MultiLedger_Print => Get(Limit.Limit_Report_MultiLedger_Print);

        /// <summary>
        /// 账务报表--多栏账 - 导出
        /// </summary>
        public static bool Limit_Report_MultiLedger_Export => Get(Limit.Limit_Report_MultiLedger_Export);
        #endregion
        #region 核算--账务报表--科目余额表
        /// <summary>
        /// 账务报表--科目余额表 - 查看
        /// </summary>
        public static bool Limit_Report_AccountBalance_Query => Get(Limit.Limit_Report_AccountBalance_Query);

        /// <summary>
        /// 账务报表--科目余额表 - 打印
        /// </summary>
        public static bool Limit_Report_AccountBalance_Print => Get(Limit.Limit_Report_AccountBalance_Print);

        /// <summary>
        /// 账务报表--科目余额表 - 导出
        /// </summary>
        public static bool Limit_Report_AccountBalance_Export => Get(Limit.Limit_Report_AccountBalance_Export);
        #endregion
        #region 核算--账务报表--科目汇总表
        /// <summary>
        /// 账务报表--科目汇总表 - 查看
        /// </summary>
        public static bool Limit_Report_AccountSummary_Query => Get(Limit.Limit_Report_AccountSummary_Query);

        /// <summary>
        /// 账务报表--科目汇总表 - 打印
        /// </summary>
        public static bool Limit_Report_AccountSummary_Print => Get(Limit.Limit_Report_AccountSummary_Print);

        /// <summary>
        /// 账务报表--科目汇总表 - 导出
        /// </summary>
        public static bool Limit_Report_AccountSummary_Export => Get(Limit.Limit_Report_AccountSummary_Export);
        #endregion
        #region 核算--账务报表--核算项目明细表
        /// <summary>
        /// 账务报表--核算项目明细表 - 查看
        /// </summary>
        public static bool Limit_Report_SupplementaryAccountingSummary_Query => Get(Limit.Limit_Report_SupplementaryAccountingSummary_Query);

        /// <summary>
        /// 账务报表--核算项目明细表 - 打印
        /// </summary>
        public static bool Limit_Report_SupplementaryAccountingSummary_Print => Get(Limit.Limit_Report_SupplementaryAccountingSummary_Print);

        /// <summary>
        /// 账务报表--核算项目明细表 - 导出
        /// </summary>
        public static bool Limit_Report_SupplementaryAccountingSummary_Export => Get(Limit.Limit_Report_SupplementaryAccountingSummary_Export);
        #endregion
        #region 核算--账务报表--核算项目余额表
        /// <summary>
        /// 账务报表--核算项目余额表 - 查看
        /// </summary>
        public static bool Limit_Report_AuxiliaryAccountingBalance_Query => Get(Limit.Limit_Report_AuxiliaryAccountingBalance_Query);

        /// <summary>
        /// 账务报表--核算项目余额表 - 打印
        /// </summary>
        public static bool Limit_Report_AuxiliaryAccountingBalance_Print => Get(Limit.Limit_Report_AuxiliaryAccountingBalance_Print);

        /// <summary>
        /// 账务报表--核算项目余额表 - 导出
        /// </summary>
        public static bool Limit_Report_AuxiliaryAccountingBalance_Export => Get(Limit.Limit_Report_AuxiliaryAccountingBalance_Export);
        #endregion
        #region 核算--账务报表--损益表

        /// <summary>
        /// 账务报表--损益表 - 查看
        /// </summary>
        public static bool Limit_Report_ProfitStatement_Query => Get(Limit.Limit_Report_ProfitStatement_Query);

        /// <summary>
        /// 账务报表--损益表 - 打印
        /// </summary>
        public static bool Limit_Report_ProfitStatement_Print => Get(Limit.Limit_Report_ProfitStatement_Print);

        /// <summary>
        /// 账务报表--损益表 - 导出
        /// </summary>
        public static bool Limit_Report_ProfitStatement_Export => Get(Limit.Limit_Report_ProfitStatement_Export);

        /// <summary>
        /// 账务报表--损益表 - 设置
        /// </summary>
        public static bool Limit_Report_ProfitStatement_Set => Get(Limit.Limit_Report_ProfitStatement_Set);
        #endregion
        #region 核算--账务报表--资产负债表
        /// <summary>
        /// 账务报表--资产负债表 - 查看
        /// </summary>
        public static bool Limit_Report_BalanceSheet_Query => Get(Limit.Limit_Report_BalanceSheet_Query);

        /// <summary>
        /// 账务报表--资产负债表 - 打印
        /// </summary>
        public static bool Limit_Report_BalanceSheet_Print => Get(Limit.Limit_Report_BalanceSheet_Print);

        /// <summary>
        /// 账务报表--资产负债表 - 导出
        /// </summary>
        public static bool Limit_Report_BalanceSheet_Export => Get(Limit.Limit_Report_BalanceSheet_Export);
        /// <summary>
        /// 账务报表--资产负债表 - 设置
        /// </summary>
        public static bool Limit_Report_BalanceSheet_Set => Get(Limit.Limit_Report_BalanceSheet_Set);
        #endregion
        #region 核算--账务报表--部门收支表
        /// <summary>
        /// 账务报表--部门收支表 - 查看
        /// </summary>
        public static bool Limit_Report_DepartmentalIncomeStatement_Query => Get(Limit.Limit_Report_DepartmentalIncomeStatement_Query);

        /// <summary>
        /// 账务报表--部门收支表 - 打印
        /// </summary>
        public static bool Limit_Report_DepartmentalIncomeStatement_Print => Get(Limit.Limit_Report_DepartmentalIncomeStatement_Print);

        /// <summary>
        /// 账务报表--部门收支表 - 导出
        /// </summary>
        public static bool Limit_Report_DepartmentalIncomeStatement_Export => Get(Limit.Limit_Report_DepartmentalIncomeStatement_Export);
        #endregion
        #region 核算--账务报表--年度收支表
        /// <summary>
        /// 账务报表--年度收支表 - 查看
        /// </summary>
        public static bool Limit_Report_YearIncomeStatement_Query => Get(Limit.Limit_Report_YearIncomeStatement_Query);

        /// <summary>
        /// 账务报表--年度收支表 - 打印
        /// </summary>
        public static bool Limit_Report_YearIncomeStatement_Print => Get(Limit.Limit_Report_YearIncomeStatement_Print);

        /// <summary>
        /// 账务报表--年度收支表 - 导出
        /// </summary>
        public static bool Limit_Report_YearIncomeStatement_Export => Get(Limit.Limit_Report_YearIncomeStatement_Export);
        #endregion
        #endregion

        #region 8 资金
        #region 8.1.1 项目设置

        /// <summary>
        /// Starts the group of flags for the 8.1.1 region. Each flag in the group reads its own
        /// Limit member, so a user may hold Query without Add, Update or Delete, and callers must
        /// test each action separately.
        /// </summary>
        public static bool Limit_Flow_Project_Set_Query => Get(Limit.Limit_Flow_Project_Set_Query);

        /// <summary>
        /// Granting this flag does not imply Limit_Flow_Project_Set_Query. Get tests one integer at
        /// a time, so the two are independent.
        /// </summary>
        public static bool Limit_Flow_Project_Set_Add => Get(Limit.Limit_Flow_Project_Set_Add);

        public static bool Limit_Flow_Project_Set_Update => Get(Limit.Limit_Flow_Project_Set_Update);

        /// <summary>
        /// Returns false when the session array is null or empty, unless the user ID is 2. The same
        /// holds for every flag in this class.
        /// </summary>
        public static bool Limit_Flow_Project_Set_Delete => Get(Limit.Limit_Flow_Project_Set_Delete);

        public static bool Limit_Flow_Project_Set_Print => Get(Limit.Limit_Flow_Project_Set_Print);

        public static bool Limit_Flow_Project_Set_Export => Get(Limit.Limit_Flow_Project_Set_Export);

        /// <summary>
        /// Reads Limit.Limit_Flow_Project_Set_Set, a member separate from the other six in this
        /// region. It is checked alone like the rest.
        /// </summary>
        public static bool Limit_Flow_Project_Set_Set => Get(Limit.Limit_Flow_Project_Set_Set);
        #endregion
        #region 8.1.5  期初数据
        /// <summary>
        /// Starts the 8.1.5 region, which has Query, Update, Print and Export flags but no Add or
        /// Delete flag in this class.
        /// </summary>
        public static bool Limit_Flow_Init_Query => Get(Limit.Limit_Flow_Init_Query);

        /// <summary>
        /// Reads Limit.Limit_Flow_Init_Update. Its result does not depend on Limit_Flow_Init_Query
        /// being granted.
        /// </summary>
        public static bool Limit_Flow_Init_Update => Get(Limit.Limit_Flow_Init_Update);

        public static bool Limit_Flow_Init_Print => Get(Limit.Limit_Flow_Init_Print);

        public static bool Limit_Flow_Init_Export => Get(Limit.Limit_Flow_Init_Export);
        #endregion

        #region 8.2.1  编制数据分配表  
        /// <summary>
        /// The 8.2.1 region mirrors the four-flag shape of the region above. Each flag maps
        /// one-to-one to the Limit member of the same name.
        /// </summary>
        public static bool Limit_Flow_Data_Distribution_Query => Get(Limit.Limit_Flow_Data_Distribution_Query);

        /// <summary>
        /// Evaluated fresh on each access, so a permission array replaced in session mid-request
        /// changes this result on the next read.
        /// </summary>
        public static bool Limit_Flow_Data_Distribution_Update => Get(Limit.Limit_Flow_Data_Distribution_Update);

        public static bool Limit_Flow_Data_Distribution_Print => Get(Limit.Limit_Flow_Data_Distribution_Print);

        public static bool Limit_Flow_Data_Distribution_Export => Get(Limit.Limit_Flow_Data_Distribution_Export);
        #endregion

        #region 8.3.1  资金计划单 
        /// <summary>
        /// Starts the 8.3.1 region, which exposes Query, Print, Export and Set but no Add, Update
        /// or Delete flag in this class.
        /// </summary>
        public static bool Limit_Flow_Meter_Query => Get(Limit.Limit_Flow_Meter_Query);

        public static bool Limit_Flow_Meter_Print => Get(Limit.Limit_Flow_Meter_Print);

        public static bool Limit_Flow_Meter_Export => Get(Limit.Limit_Flow_Meter_Export);

        /// <summary>
        /// Reads Limit.Limit_Flow_Meter_Set. It is true only when that member's integer is in the
        /// session array or the user ID is 2.
        /// </summary>
        public static bool Limit_Flow_Meter_Set => Get(Limit.Limit_Flow_Meter_Set);
        #endregion

        #endregion
        #region 9 模板
        #region 9.1.1  模板设置 
        /// <summary>
        /// Limit_Voucher_Template_Query reads a different Limit member from
        /// Limit_VoucherTemplate_Query in the initialization section. The two are decided
        /// independently unless the enum gives both members the same integer.
        /// </summary>
        public static bool Limit_Voucher_Template_Query => Get(Limit.Limit_Voucher_Template_Query);
        
        /// <summary>
        /// This is the second and last flag of the 9.1.1 region. Like the others, it is computed on
        /// every access.
        /// </summary>
        public static bool Limit_Voucher_Template_Update => Get(Limit.Limit_Voucher_Template_Update);
        #endregion
        #endregion
        #region 10 固定资产
        #region 10.1.1  资产类别
        /// <summary>
        /// Starts the asset-class flags, which are the first of the fixed-asset section. Each of
        /// the six actions maps to its own Limit member.
        /// </summary>
        public static bool Limit_AssetClass_Query => Get(Limit.Limit_AssetClass_Query);

        public static bool Limit_AssetClass_Add => Get(Limit.Limit_AssetClass_Add);

        public static bool Limit_AssetClass_Update => Get(Limit.Limit_AssetClass_Update);

        /// <summary>
        /// Reads Limit.Limit_AssetClass_Delete. Holding Add or Update for asset classes does not
        /// make this true.
        /// </summary>
        public static bool Limit_AssetClass_Delete => Get(Limit.Limit_AssetClass_Delete);

        public static bool Limit_AssetClass_Print => Get(Limit.Limit_AssetClass_Print);

        public static bool Limit_AssetClass_Export => Get(Limit.Limit_AssetClass_Export);
        #endregion
        #region 10.1.2  资产变动方式
        /// <summary>
        /// Starts the 10.1.2 region, which uses the same six-action shape as the asset-class flags.
        /// </summary>
        public static bool Limit_AssetChangeType_Query => Get(Limit.Limit_AssetChangeType_Query);

        public static bool Limit_AssetChangeType_Add => Get(Limit.Limit_AssetChangeType_Add);

        public static bool Limit_AssetChangeType_Update => Get(Limit.Limit_AssetChangeType_Update);

        /// <summary>
        /// As with every flag here, when no HttpContext or session is present this throws instead
        /// of returning false, unless the user ID is 2.
        /// </summary>
        public static bool Limit_AssetChangeType_Delete => Get(Limit.Limit_AssetChangeType_Delete);

        public static bool Limit_AssetChangeType_Print => Get(Limit.Limit_AssetChangeType_Print);

        public static bool Limit_AssetChangeType_Export => Get(Limit.Limit_AssetChangeType_Export);
        #endregion
        #region 10.1.3  资产状态
        /// <summary>
        /// Starts the 10.1.3 region, whose six flags each reach Get with their own enum member.
        /// </summary>
        public static bool Limit_AssetState_Query => Get(Limit.Limit_AssetState_Query);

        public static bool Limit_AssetState_Add => Get(Limit.Limit_AssetState_Add);

        public static bool Limit_AssetState_Update => Get(Limit.Limit_AssetState_Update);

        public static bool Limit_AssetState_Delete => Get(Limit.Limit_AssetState_Delete);

        public static bool Limit_AssetState_Print => Get(Limit.Limit_AssetState_Print);

        /// <summary>
        /// Reads Limit.Limit_AssetState_Export, the last of the six flags in this region.
        /// </summary>
        public static bool Limit_AssetState_Export => Get(Limit.Limit_AssetState_Export);

        #endregion
        #region 10.1.4  资产地点
        /// <summary>
        /// Starts the 10.1.4 region. Query, Add, Update, Delete, Print and Export are all checked
        /// separately.
        /// </summary>
        public static bool Limit_AssetAddress_Query => Get(Limit.Limit_AssetAddress_Query);

        public static bool Limit_AssetAddress_Add => Get(Limit.Limit_AssetAddress_Add);

        public static bool Limit_AssetAddress_Update => Get(Limit.Limit_AssetAddress_Update);

        public static bool Limit_AssetAddress_Delete => Get(Limit.Limit_AssetAddress_Delete);

        public static bool Limit_AssetAddress_Print => Get(Limit.Limit_AssetAddress_Print);

        /// <summary>
        /// Reads Limit.Limit_AssetAddress_Export. The result is computed through Get each time the
        /// property is read.
        /// </summary>
        public static bool Limit_AssetAddress_Export => Get(Limit.Limit_AssetAddress_Export);
        #endregion
        #region 10.1.5  期初数据
        /// <summary>
        /// Starts the 10.1.5 region, which has seven flags, adding Import to the usual six. The
        /// property name keeps the spelling AssetInitiData as used in the enum.
        /// </summary>
        public static bool Limit_AssetInitiData_Query => Get(Limit.Limit_AssetInitiData_Query);

        public static bool Limit_AssetInitiData_Add => Get(Limit.Limit_AssetInitiData_Add);

        public static bool Limit_AssetInitiData_Update => Get(Limit.Limit_AssetInitiData_Update);

        public static bool Limit_AssetInitiData_Delete => Get(Limit.Limit_AssetInitiData_Delete);

        public static bool Limit_AssetInitiData_Print => Get(Limit.Limit_AssetInitiData_Print);

        public static bool Limit_AssetInitiData_Export => Get(Limit.Limit_AssetInitiData_Export);

        /// <summary>
        /// Reads Limit.Limit_AssetInitiData_Import. Holding Add does not grant this flag.
        /// </summary>
        public static bool Limit_AssetInitiData_Import => Get(Limit.Limit_AssetInitiData_Import);
        #endregion
        #region 10.2 卡片处理
        #region 10.2.1  新购资产入账

        /// <summary>
        /// Starts the 10.2.1 region, which has Query, Add, Print and Export but no Update or Delete
        /// flag in this class.
        /// </summary>
        public static bool Limit_AssetAdd_Query => Get(Limit.Limit_AssetAdd_Query);

        /// <summary>
        /// Reads Limit.Limit_AssetAdd_Add. The doubled word comes from the region prefix plus the
        /// action and must match the enum member exactly.
        /// </summary>
        public static bool Limit_AssetAdd_Add => Get(Limit.Limit_AssetAdd_Add);

        public static bool Limit_AssetAdd_Print => Get(Limit.Limit_AssetAdd_Print);

        public static bool Limit_AssetAdd_Export => Get(Limit.Limit_AssetAdd_Export);
        #endregion
        #region 10.2.2  资产减少

        /// <summary>
        /// Starts the 10.2.2 region, which offers the full six-action set, unlike the four-flag
        /// region above it.
        /// </summary>
        public static bool Limit_AssetReduce_Query => Get(Limit.Limit_AssetReduce_Query);

        public static bool Limit_AssetReduce_Add => Get(Limit.Limit_AssetReduce_Add);

        public static bool Limit_AssetReduce_Update => Get(Limit.Limit_AssetReduce_Update);

        /// <summary>
        /// Reads Limit.Limit_AssetReduce_Delete. It is independent of Limit_AssetReduce_Update.
        /// </summary>
        public static bool Limit_AssetReduce_Delete => Get(Limit.Limit_AssetReduce_Delete);

        public static bool Limit_AssetReduce_Print => Get(Limit.Limit_AssetReduce_Print);

        public static bool Limit_AssetReduce_Export => Get(Limit.Limit_AssetReduce_Export);
        #endregion
        #region 10.2.3  资产变动
        /// <summary>
        /// Starts the 10.2.3 region, which has four flags: Query, Add, Print and Export.
        /// </summary>
        public static bool Limit_AssetChange_Query => Get(Limit.Limit_AssetChange_Query);

        public static bool Limit_AssetChange_Add => Get(Limit.Limit_AssetChange_Add);

        public static bool Limit_AssetChange_Print => Get(Limit.Limit_AssetChange_Print);

        public static bool Limit_AssetChange_Export => Get(Limit.Limit_AssetChange_Export);
        #endregion
        #region 11.2.4  减值准备
        /// <summary>
        /// Starts the 11.2.4 group of four flags. The region label is numbered 11 while it sits
        /// inside the 10 section, and the flags read the Limit members named here regardless of the
        /// label.
        /// </summary>
        public static bool Limit_AssetImpairmentProvision_Query => Get(Limit.Limit_AssetImpairmentProvision_Query);

        public static bool Limit_AssetImpairmentProvision_Add => Get(Limit.Limit_AssetImpairmentProvision_Add);

        public static bool Limit_AssetImpairmentProvision_Print => Get(Limit.Limit_AssetImpairmentProvision_Print);

        public static bool Limit_AssetImpairmentProvision_Export => Get(Limit.Limit_AssetImpairmentProvision_Export);
        #endregion
        #region 11.2.5  工作量
        /// <summary>
        /// Starts the 11.2.5 group, which has five flags and includes Update but no Delete.
        /// </summary>
        public static bool Limit_AssetWorkload_Query => Get(Limit.Limit_AssetWorkload_Query);

        public static bool Limit_AssetWorkload_Add => Get(Limit.Limit_AssetWorkload_Add);

        public static bool Limit_AssetWorkload_Update => Get(Limit.Limit_AssetWorkload_Update);

        public static bool Limit_AssetWorkload_Print => Get(Limit.Limit_AssetWorkload_Print);

        /// <summary>
        /// Reads Limit.Limit_AssetWorkload_Export. Limit_Report_AssetWorkload_Export further down
        /// reads a different member and is checked separately.
        /// </summary>
        public static bool Limit_AssetWorkload_Export => Get(Limit.Limit_AssetWorkload_Export);
        #endregion
        #endregion
        #region 10.3 计提折旧
        #region 11.3.1  计提折旧

        /// <summary>
        /// Starts the depreciation flags. Query, Add, Print and Export each call Get with their own
        /// member.
        /// </summary>
        public static bool Limit_ProvisionForDepreciation_Query => Get(Limit.Limit_ProvisionForDepreciation_Query);

        public static bool Limit_ProvisionForDepreciation_Add => Get(Limit.Limit_ProvisionForDepreciation_Add);

        public static bool Limit_ProvisionForDepreciation_Print => Get(Limit.Limit_ProvisionForDepreciation_Print);

        public static bool Limit_ProvisionForDepreciation_Export => Get(Limit.Limit_ProvisionForDepreciation_Export);
        #endregion
        #region 11.3.2  反计提折旧
        /// <summary>
        /// Starts the reverse-depreciation flags. They are independent of the forward
        /// Limit_ProvisionForDepreciation flags, so granting one set does not grant the other.
        /// </summary>
        public static bool Limit_ReverseProvisionForDepreciation_Query => Get(Limit.Limit_ReverseProvisionForDepreciation_Query);

        public static bool Limit_ReverseProvisionForDepreciation_Add => Get(Limit.Limit_ReverseProvisionForDepreciation_Add);

        public static bool Limit_ReverseProvisionForDepreciation_Print => Get(Limit.Limit_ReverseProvisionForDepreciation_Print);

        /// <summary>
        /// This group's fourth flag reads Limit.Limit_ReverseProvisionForDepreciation_Import, and
        /// the group has no Export flag.
        /// </summary>
        public static bool Limit_ReverseProvisionForDepreciation_Import => Get(Limit.Limit_ReverseProvisionForDepreciation_Import);
        #endregion

        #region 11.3.3  批量计提
        /// <summary>
        /// Starts the 11.3.3 region, which has the full six-action set, each read through Get.
        /// </summary>
        public static bool Limit_BatchPosting_Query => Get(Limit.Limit_BatchPosting_Query);

        public static bool Limit_BatchPosting_Add => Get(Limit.Limit_BatchPosting_Add);

        public static bool Limit_BatchPosting_Update => Get(Limit.Limit_BatchPosting_Update);

        /// <summary>
        /// Reads Limit.Limit_BatchPosting_Delete. It is true only when its integer is in the
        /// session array or the user ID is 2.
        /// </summary>
        public static bool Limit_BatchPosting_Delete => Get(Limit.Limit_BatchPosting_Delete);

        public static bool Limit_BatchPosting_Print => Get(Limit.Limit_BatchPosting_Print);

        public static bool Limit_BatchPosting_Export => Get(Limit.Limit_BatchPosting_Export);
        #endregion
        #endregion
        #region 10.4 报表管理
        #region 10.4.1  资产清单

        /// <summary>
        /// Starts the 10.4.1 region, which has seven flags: the six usual actions plus Import.
        /// </summary>
        public static bool Limit_Report_AssetList_Query => Get(Limit.Limit_Report_AssetList_Query);

        public static bool Limit_Report_AssetList_Add => Get(Limit.Limit_Report_AssetList_Add);

        public static bool Limit_Report_AssetList_Update => Get(Limit.Limit_Report_AssetList_Update);

        public static bool Limit_Report_AssetList_Delete => Get(Limit.Limit_Report_AssetList_Delete);

        public static bool Limit_Report_AssetList_Print => Get(Limit.Limit_Report_AssetList_Print);

        public static bool Limit_Report_AssetList_Export => Get(Limit.Limit_Report_AssetList_Export);

        /// <summary>
        /// Reads Limit.Limit_Report_AssetList_Import, which is checked without reference to
        /// Limit_Report_AssetList_Add.
        /// </summary>
        public static bool Limit_Report_AssetList_Import => Get(Limit.Limit_Report_AssetList_Import);
        #endregion

        #region 10.4.2  部门分配表

        /// <summary>
        /// Starts the 10.4.2 region, whose flags read the Limit_Report_AssetDepreciation members:
        /// Query, Add, Print and Export.
        /// </summary>
        public static bool Limit_Report_AssetDepreciation_Query => Get(Limit.Limit_Report_AssetDepreciation_Query);

        public static bool Limit_Report_AssetDepreciation_Add => Get(Limit.Limit_Report_AssetDepreciation_Add);

        public static bool Limit_Report_AssetDepreciation_Print => Get(Limit.Limit_Report_AssetDepreciation_Print);

        public static bool Limit_Report_AssetDepreciation_Export => Get(Limit.Limit_Report_AssetDepreciation_Export);
        #endregion

        #region 10.4.5  项目工作量
        /// <summary>
        /// Starts the 10.4.5 region, whose flags are separate from the Limit_AssetWorkload flags in
        /// 11.2.5.
        /// </summary>
        public static bool Limit_Report_AssetWorkload_Query => Get(Limit.Limit_Report_AssetWorkload_Query);

        public static bool Limit_Report_AssetWorkload_Add => Get(Limit.Limit_Report_AssetWorkload_Add);

        public static bool Limit_Report_AssetWorkload_Print => Get(Limit.Limit_Report_AssetWorkload_Print);

        public static bool Limit_Report_AssetWorkload_Export => Get(Limit.Limit_Report_AssetWorkload_Export);
        #endregion
        #region 10.4.6  固定资产变动表
        /// <summary>
        /// Starts the 10.4.6 region, which is separate from the Limit_AssetChange flags in 10.2.3.
        /// A user can hold one set without the other.
        /// </summary>
        public static bool Limit_Report_AssetChange_Query => Get(Limit.Limit_Report_AssetChange_Query);

        public static bool Limit_Report_AssetChange_Add => Get(Limit.Limit_Report_AssetChange_Add);

        public static bool Limit_Report_AssetChange_Print => Get(Limit.Limit_Report_AssetChange_Print);

        public static bool Limit_Report_AssetChange_Export => Get(Limit.Limit_Report_AssetChange_Export);
        #endregion
        #region 10.4.8  资产条码
        /// <summary>
        /// Starts the 10.4.8 region, which has Query, Print and Export only.
        /// </summary>
        public static bool Limit_Report_AssetBarCode_Query => Get(Limit.Limit_Report_AssetBarCode_Query);

        public static bool Limit_Report_AssetBarCode_Print => Get(Limit.Limit_Report_AssetBarCode_Print);

        public static bool Limit_Report_AssetBarCode_Export => Get(Limit.Limit_Report_AssetBarCode_Export);
        #endregion
        #endregion
        #endregion
        #region 12 出纳业务
        #region 12.1  初始化
        #region 12.1.1  会计期间设置
        /// <summary>
        /// Starts the cashier section. These period flags are separate from Limit_PeriodSet_Query
        /// and Limit_PeriodSet_Update in the financial initialization section.
        /// </summary>
        public static bool Limit_CashierPeriod_Query => Get(Limit.Limit_CashierPeriod_Query);

        public static bool Limit_CashierPeriod_Update => Get(Limit.Limit_CashierPeriod_Update);
        #endregion
        #region 11.1.2  现金银行科目
        /// <summary>
        /// Starts the 11.1.2 region, whose six action flags each map to their own Limit member.
        /// </summary>
        public static bool Limit_CashierAccount_Query => Get(Limit.Limit_CashierAccount_Query);

        public static bool Limit_CashierAccount_Add => Get(Limit.Limit_CashierAccount_Add);

        public static bool Limit_CashierAccount_Update => Get(Limit.Limit_CashierAccount_Update);

        public static bool Limit_CashierAccount_Delete => Get(Limit.Limit_CashierAccount_Delete);

        public static bool Limit_CashierAccount_Print => Get(Limit.Limit_CashierAccount_Print);

        public static bool Limit_CashierAccount_Export => Get(Limit.Limit_CashierAccount_Export);
        #endregion
        #region 11.1.3  银行期初
        /// <summary>
        /// Starts the 11.1.3 region, which has Query, Update, Print and Export.
        /// </summary>
        public static bool Limit_CashierIniTotal_Query => Get(Limit.Limit_CashierIniTotal_Query);

        public static bool Limit_CashierIniTotal_Update => Get(Limit.Limit_CashierIniTotal_Update);

        public static bool Limit_CashierIniTotal_Print => Get(Limit.Limit_CashierIniTotal_Print);

        public static bool Limit_CashierIniTotal_Export => Get(Limit.Limit_CashierIniTotal_Export);
        #endregion
        #region 11.1.4  银行对账期初
        /// <summary>
        /// Starts the 11.1.4 region, which has four flags and follows the same Query, Update,
        /// Print, Export pattern.
        /// </summary>
        public static bool Limit_BankReconciliationIni_Query => Get(Limit.Limit_BankReconciliationIni_Query);

        public static bool Limit_BankReconciliationIni_Update => Get(Limit.Limit_BankReconciliationIni_Update);

        public static bool Limit_BankReconciliationIni_Print => Get(Limit.Limit_BankReconciliationIni_Print);

        public static bool Limit_BankReconciliationIni_Export => Get(Limit.Limit_BankReconciliationIni_Export);
        #endregion
        #endregion
        #region 11.2 业务处理
        #region 11.2.1  银行日记账

        /// <summary>
        /// Starts the 11.2.1 region, which has seven flags, Import included.
        /// </summary>
        public static bool Limit_CashierJournal_Query => Get(Limit.Limit_CashierJournal_Query);

        public static bool Limit_CashierJournal_Add => Get(Limit.Limit_CashierJournal_Add);

        public static bool Limit_CashierJournal_Update => Get(Limit.Limit_CashierJournal_Update);

        public static bool Limit_CashierJournal_Delete => Get(Limit.Limit_CashierJournal_Delete);

        public static bool Limit_CashierJournal_Print => Get(Limit.Limit_CashierJournal_Print);

        public static bool Limit_CashierJournal_Export => Get(Limit.Limit_CashierJournal_Export);

        /// <summary>
        /// Reads Limit.Limit_CashierJournal_Import. It is separate from the
        /// Limit_CashierAccountBill_Import flag below.
        /// </summary>
        public static bool Limit_CashierJournal_Import => Get(Limit.Limit_CashierJournal_Import);
        #endregion
        #region 11.2.2  余额调节表
        /// <summary>
        /// The odd spelling AccountiTeconciliation is shared by the property and the enum member.
        /// Both must change together, or the build fails.
        /// </summary>
        public static bool Limit_CashierAccountiTeconciliation_Query => Get(Limit.Limit_CashierAccountiTeconciliation_Query);

        public static bool Limit_CashierAccountiTeconciliation_Update => Get(Limit.Limit_CashierAccountiTeconciliation_Update);

        public static bool Limit_CashierAccountiTeconciliation_Print => Get(Limit.Limit_CashierAccountiTeconciliation_Print);

        public static bool Limit_CashierAccountiTeconciliation_Export => Get(Limit.Limit_CashierAccountiTeconciliation_Export);
        #endregion

        #region 11.2.3  银行对账单

        /// <summary>
        /// Starts the 11.2.3 region, which has seven flags, including Import.
        /// </summary>
        public static bool Limit_CashierAccountBill_Query => Get(Limit.Limit_CashierAccountBill_Query);

        public static bool Limit_CashierAccountBill_Add => Get(Limit.Limit_CashierAccountBill_Add);

        public static bool Limit_CashierAccountBill_Update => Get(Limit.Limit_CashierAccountBill_Update);

        public static bool Limit_CashierAccountBill_Delete => Get(Limit.Limit_CashierAccountBill_Delete);

        public static bool Limit_CashierAccountBill_Print => Get(Limit.Limit_CashierAccountBill_Print);

        public static bool Limit_CashierAccountBill_Export => Get(Limit.Limit_CashierAccountBill_Export);

        /// <summary>
        /// Reads Limit.Limit_CashierAccountBill_Import through the same Get lookup as every other
        /// flag.
        /// </summary>
        public static bool Limit_CashierAccountBill_Import => Get(Limit.Limit_CashierAccountBill_Import);
        #endregion

        #region 11.2.4  银行对账

        /// <summary>
        /// Starts the 11.2.4 region, which has four flags separate from the
        /// Limit_BankReconciliationIni ones above.
        /// </summary>
        public static bool Limit_BankReconciliationTotal_Query => Get(Limit.Limit_BankReconciliationTotal_Query);

        public static bool Limit_BankReconciliationTotal_Update => Get(Limit.Limit_BankReconciliationTotal_Update);

        public static bool Limit_BankReconciliationTotal_Print => Get(Limit.Limit_BankReconciliationTotal_Print);

        public static bool Limit_BankReconciliationTotal_Export => Get(Limit.Limit_BankReconciliationTotal_Export);
        #endregion
        #endregion
        #region 11.4 查询统计
        #region 11.4.1  现金银行账
        /// <summary>
        /// Starts the 11.4.1 region, which has read-only style flags: Query, Print and Export.
        /// </summary>
        public static bool Limit_CashierBalanceSheet_Query => Get(Limit.Limit_CashierBalanceSheet_Query);

        public static bool Limit_CashierBalanceSheet_Print => Get(Limit.Limit_CashierBalanceSheet_Print);

        public static bool Limit_CashierBalanceSheet_Export => Get(Limit.Limit_CashierBalanceSheet_Export);
        #endregion
        #region 11.4.2  银行余额调节表
        /// <summary>
        /// The spelling BankBalanceTablel is kept as in the Limit enum. It is the first of three
        /// flags in this region.
        /// </summary>
        public static bool Limit_BankBalanceTablel_Query => Get(Limit.Limit_BankBalanceTablel_Query);

        public static bool Limit_BankBalanceTablel_Print => Get(Limit.Limit_BankBalanceTablel_Print);

        public static bool Limit_BankBalanceTablel_Export => Get(Limit.Limit_BankBalanceTablel_Export);
        #endregion
        #endregion
        #region 11.5 期末处理
        #region 11.5.1  期末处理 - 启用
        /// <summary>
        /// This region has only this Query flag, so callers have just one value to check. It is
        /// independent of Limit_CashierDeenable_Query.
        /// </summary>
        public static bool Limit_CashierEnable_Query => Get(Limit.Limit_CashierEnable_Query);
        #endregion

        #region 11.5.2  期末处理 - 反启用
        /// <summary>
        /// This is the only flag in the 11.5.2 region, and it is granted separately from the enable
        /// flag above.
        /// </summary>
        public static bool Limit_CashierDeenable_Query => Get(Limit.Limit_CashierDeenable_Query);
        #endregion

        #region 11.5.3  期末处理 - 结账
        /// <summary>
        /// This is the only flag in the 11.5.3 region. It is independent of Limit_Voucher_Closing
        /// in the voucher section.
        /// </summary>
        public static bool Limit_CashierCheckout_Query => Get(Limit.Limit_CashierCheckout_Query);
        #endregion

        #region 11.5.4  期末处理 - 结账反结账
        /// <summary>
        /// This is the only flag in the 11.5.4 region. Holding Limit_CashierCheckout_Query does not
        /// make it true.
        /// </summary>
        public static bool Limit_CashierReverseCheckout_Query => Get(Limit.Limit_CashierReverseCheckout_Query);
        #endregion
        #endregion
        #region 11.6 账簿输出
        #region 11.6.1  资金日报表
        /// <summary>
        /// Starts the 11.6.1 region, which has Query, Print and Export flags.
        /// </summary>
        public static bool Limit_CashierFundDailyReport_Query => Get(Limit.Limit_CashierFundDailyReport_Query);

        public static bool Limit_CashierFundDailyReport_Print => Get(Limit.Limit_CashierFundDailyReport_Print);

        /// <summary>
        /// Reads Limit.Limit_CashierFundDailyReport_Export, the last flag in the class. Like the
        /// rest, it is recomputed through Get on each access.
        /// </summary>
        public static bool Limit_CashierFundDailyReport_Export => Get(Limit.Limit_CashierFundDailyReport_Export);
        #endregion
        #endregion
        #endregion
    }
}
