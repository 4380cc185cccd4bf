/*
 * Base for rows that must sit directly inside a CodeTable; Table throws ScriptTagException for any
 * other parent.
 */
namespace Galbenia.Web.Script.Doc
{
    public class CodeRowBase : Table.Tr
    {
        internal CodeTable Table
        {
            get
            {
                if(parent==null||!(parent is CodeTable))
                    throw new ScriptTagException("<CodeRow> 标签只能在 <CodeTable> 标签中使用");
                return (CodeTable)parent;
            }
        }
    }
}
