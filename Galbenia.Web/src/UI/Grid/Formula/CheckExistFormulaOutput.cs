/*
 * Result row naming a bill, its formula content and column caption.
 */
namespace Galbenia.Web.UI.Grid.Formula
{
    public class CheckExistFormulaOutput
    {
        public string BillName { get; set; }
        public string FormulaContent { get; set; }
        public string Caption { get; set; }
    }
}
