/*
 * Table cell tag for code tables, adding nothing to Table.Td.
 */
namespace Galbenia.Web.Script.Doc
{
    public class CodeCell : Table.Td
    {
    }
}
