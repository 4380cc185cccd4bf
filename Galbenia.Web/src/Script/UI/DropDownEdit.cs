/*
 * Drop-down editor that declares ListItem as its child tag type and reports its own script type
 * name.
 */
namespace Galbenia.Web.Script.UI
{
    [ChildType(typeof(ListItem), TypeName = "ListItem")]
    public class DropDownEdit : DropDownEditBase
    {
        protected override string GetScriptTypeName()
        {
            return "DropDownEdit";
        }
    }
}
