/*
 * Registers a ControlItem tag as its enclosing MenuBar's single embedded control, and throws
 * ScriptTagException when the direct parent is not a MenuBar.
 */
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
    [ChildType(TypeName = "Control")]
    public class ControlItem : Tag
    {
        public override void DoTag(HtmlTextWriter writer)
        {
            if (parent == null || !(parent is MenuBar))
            {
                throw new ScriptTagException(
                    "ControlItem 必须放在 MenuBar 标签中");
            }
            ((MenuBar)parent).ControlItem = this;
        }
    }
}
