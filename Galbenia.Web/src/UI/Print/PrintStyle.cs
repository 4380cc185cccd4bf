/*
 * Print style page whose Initialize only runs the base page initialization.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.Web.Validation;
using Galbenia.Web.Validation.Validators;


namespace Galbenia.Web.UI.Print
{
    public class PrintStyle : Page
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
