/*
 * Bill type given by key, name and number, passed to formula copy calls.
 */
namespace Galbenia.Web.UI.Grid.Formula
{
    public class FormulaBillType
    {
        public string KeyID { get; set; }
        public string BillName { get; set; }
        public int BillType { get; set; }
    }
}
