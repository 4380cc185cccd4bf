/*
 * Tag for one drop-down entry. When executed, it requires Text, finds an enclosing tag
 * implementing ITagWithListItems and appends itself to that tag's Items. The enclosing drop-down
 * therefore receives its entries in the order the tags run.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Galbenia.Web.Script;

namespace Galbenia.Web.Script.UI
{
    public class ListItem : Tag
    {
        public override void DoTag(HtmlTextWriter writer)
        {
            if (this.text == null) throw new MissingAttributeException("Text");
            ITagWithListItems dropDown = (ITagWithListItems)FindAncestorWithType(typeof(ITagWithListItems));
            if (dropDown == null)
                throw new ScriptTagException("This tag must be enclosed inside a ITagWithListItems tag");
            dropDown.Items.Add(this);
        }

        private string text;
        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }

        private object value;
        public object Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        public string ValueAsString
        {
            get
            {
                // A null Value yields null rather than an empty string.
                return (value == null ? null : value.ToString());
            }
        }


        private bool selected;
        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }
    }
}
