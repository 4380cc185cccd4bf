/*
 * Data shapes for grid and report formula settings sent to the formula provider. Result carries a
 * success flag, message and code back to the client.
 */
using System.Collections.Generic;

namespace Galbenia.Web.UI.Grid.Formula
{
    public class FormulaEntity
    {
        public string KeyID { get; set; }
        public int BillType { get; set; }
        public string DataField { get; set; }
        public string DataFieldName { get; set; }
        public string DesignCaption { get; set; }
        public string UDFormulaStr { get; set; }
        public string UDFormulaValue { get; set; }
        public int DigitNum { get; set; }
        public int ShowSum { get; set; }
        /// <summary>
        /// GridCaption defaults to empty; the other strings start as null, and
        /// FormulaColumnValueList stays null unless it is set.
        /// </summary>
        public string GridCaption { get; set; } = "";
        public List<Bill_FormulaConfigDetail> FormulaColumnValueList { get; set; }
        public bool IsViewControl { get; set; }
    }

    public class Bill_FormulaConfigDetail
    {
        public string formulacolumnvalue { get; set; }
        public int ishead { get; set; }

        public string KeyID { get; set; }
        public string DataField { get; set; }
    }

    public class Report_FormulaConfig
    {
        public string DesignCaption { get; set; }
        public string KeyID { get; set; }
        public string DataField { get; set; }
        public string UDFormulaStr { get; set; }
        public string UDFormulaValue { get; set; }
        public int DigitNum { get; set; }
        public int ShowSum { get; set; }
        public string DataType { get; set; }
    }

    public class Report_FormulaConfigDetail
    {
        public string FormulaColumnValue { get; set; }
        public int IsFormula { get; set; }

        public string KeyID { get; set; }
        public string DataField { get; set; }
    }

    public class Result
    {
        /// <summary>
        /// Only code "1001" fills this Result. Any other code leaves Success false and both Message
        /// and Code null, so new Result("42").Code is null.
        /// </summary>
        public Result(string Code)
        {
            if (Code == "1001")
            {
                Success = false;
                Message = "系统列名重复，已修正，请重新保存！";
                this.Code = Code;
            }
        }
        /// <summary>
        /// Here Message and Code default to empty strings, not to null as in the code-only
        /// constructor.
        /// </summary>
        public Result(bool Success, string Message = "", string Code = "")
        {
            this.Success = Success;
            this.Message = Message;
            this.Code = Code;
        }
        public bool Success { get; set; }
        public string Message { get; set; }
        public string Code { get; set; }
    }
}
