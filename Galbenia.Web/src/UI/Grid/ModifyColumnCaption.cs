/*
 * Page whose Initialize only runs the base Page setup and adds no state.
 */
using Galbenia.Web.Script;

namespace Galbenia.Web.UI.Grid
{
    public class ModifyColumnCaption : Page
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
