/*
 * Registers the tags that doc pages can use, some under an explicit tag name and the rest by type
 * alone.
 */
namespace Galbenia.Web.Script.Doc
{
    /// <summary>
    /// Tags of doc pages (namespace Galbenia.Doc).
    /// </summary>
    public class DocTagLibrary : TagLibrary
    {
        public DocTagLibrary()
        {
            RegisterTag("Doc", typeof(DocTag));
            RegisterTag(typeof(Question));
            RegisterTag(typeof(Answer));
            RegisterTag(typeof(A));
            RegisterTag(typeof(Table));
            // Tr and Td are classes nested in Table and get explicit names, as DocTag does under
            // Doc.
            RegisterTag("Tr", typeof(Table.Tr));
            RegisterTag("Td", typeof(Table.Td));
            RegisterTag(typeof(CodeTable));
            RegisterTag(typeof(CodeHeader));
            RegisterTag(typeof(CodeRow));
            RegisterTag(typeof(CodeCell));
        }
    }
}
