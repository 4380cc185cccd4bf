/*
 * Groups grid formula storage with report formula work. Its methods take entities, DataTables and
 * bill-type lists, and return Result, DataTable or check outputs. ReportFormulaMethodType,
 * declared alongside, has Delete at 0 and Clear at 1.
 */
using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.UI.Logic;
using Galbenia.Web.UI.Logic.InterfaceData;

namespace Galbenia.Web.UI.Grid.Formula
{
    public interface IFormulaProvider
    {
        /// <summary>
        /// 公式保存
        /// </summary>
        void SaveData(FormulaEntity input);

        /// <summary>
        /// Takes the digit and sum settings as ints for one key and data field.
        /// </summary>
        void UpdateDigitalAndSum(string KeyID, string DataField, int Digital, int Sum);

        /// <summary>
        /// AddOrModify is passed as a plain int rather than a bool or enum.
        /// </summary>
        Result Report_SaveData(Report_FormulaConfig input, List<Report_FormulaConfigDetail> FormulaColumnValueList, int AddOrModify);

        /// <summary>
        /// Takes a source table and column details keyed by string, and returns a DataTable.
        /// </summary>
        DataTable GetReportFormulaData(DataTable source, string KeyID, Dictionary<string, Galbenia.Web.Script.UI.ColumnDetail> columnData);


        /// <summary>
        /// 查找billtype
        /// </summary>
        DataTable QueryBilltypes();

        /// <summary>
        /// 判断有没有公式重复
        /// </summary>
        List<CheckExistFormulaOutput> CheckExistFormula(List<FormulaBillType> items, string datafield);

        /// <summary>
        /// 开始更新
        /// </summary>
        List<CheckExistFormulaOutput> UpdateFormula(List<FormulaBillType> items, FormulaEntity input);

        /// <summary>
        /// 报表公式 方法调用
        /// </summary>
        Result ReportFormulaInvoker(ReportFormulaMethodDto dto);

        /// <summary>
        /// 是否存在公式
        /// </summary>
        bool IsExistForumla(string KeyId);
    }

    /// <summary>
    /// Delete is 0 and Clear is 1.
    /// </summary>
    public enum ReportFormulaMethodType
    {
        Delete,
        Clear
    }
}
