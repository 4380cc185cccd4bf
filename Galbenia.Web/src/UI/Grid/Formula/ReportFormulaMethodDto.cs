/*
 * Pairs a report-formula operation type with its arguments for the provider's
 * ReportFormulaInvoker; GridConfig builds one for Delete and for Clear.
 */
using Galbenia.Web.Script;

namespace Galbenia.Web.UI.Grid.Formula
{
    public class ReportFormulaMethodDto
    {
        public ReportFormulaMethodDto()
        {
        }

        public ReportFormulaMethodDto(ReportFormulaMethodType methodName,IHashObject args)
        {
            MethodName = methodName;
            Args = args;
        }

        public ReportFormulaMethodType MethodName { get; set; }
        public IHashObject Args { get; set; }
    }
}
