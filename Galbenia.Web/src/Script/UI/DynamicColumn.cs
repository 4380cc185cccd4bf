/*
 * Column that changes only its client type name, to DynamicColumn.
 */
namespace Galbenia.Web.Script.UI
{
    [ChildType( TypeName = "Column")]
    public class DynamicColumn : Column
    {
 
        protected override string GetScriptTypeName()
        {
            return "DynamicColumn";
        }

     
    }
}
