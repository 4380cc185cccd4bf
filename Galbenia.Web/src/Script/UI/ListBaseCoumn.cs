/*
 * Base for list-style columns that sends listItems, displayNull (default false) and
 * layoutDirection (default Horz). Its LayoutDirection setter also adjusts the header alignment.
 */
namespace Galbenia.Web.Script.UI
{
    public class ListBaseCoumn : Column
    {
        private LayoutDirection layoutDirection;

        protected override void InitScript()
        {
            base.InitScript();

            AddScriptProperty("listItems", ListItems);
          
            AddScriptProperty("displayNull", DisplayNull, false);
            AddScriptProperty("layoutDirection", LayoutDirection, LayoutDirection.Horz);
        }

        public LayoutDirection LayoutDirection
        {
            get { return layoutDirection; }
            // Choosing Vert forces HeaderAlign to Left, while Horz leaves HeaderAlign as it was.
            // To override the alignment, set HeaderAlign after LayoutDirection.
            set
            {
                layoutDirection = value;
                if (layoutDirection == LayoutDirection.Vert)
                    HeaderAlign = HAlign.Left;
            }
        }

        public string ListItems { get; set; }

        public bool DisplayNull { get; set; }
    }
}
