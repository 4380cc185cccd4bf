/*
 * Doc tag that renders a question as a div of class Question. It holds an optional named anchor, a
 * floated bullet image from the doc skin, and then its body.
 */
namespace Galbenia.Web.Script.Doc
{
    public class Question : LiteralTag
    {
        private string name;

        protected override void Render(HtmlTextWriter writer)
        {
            writer.WriteBeginDiv();
            writer.WriteClassAttribute("Question");
            // The anchor is written only when Name is set, giving the question an HTML anchor
            // name.
            if (!string.IsNullOrEmpty(name))
            {
                writer.WriteBeginA();
                writer.WriteNameAttribute(name);
                writer.WriteEndTag();
            }

            writer.WriteBeginImg();
            writer.WriteClassAttribute("DotImg");
            writer.WriteSrcAttribute(Doc.GetSkinResourceUrl("dotOk.gif"));
            writer.WriteAlignAttribute("left");
            writer.WriteEndTag();

            InvokeBody(writer);


            writer.WriteEndTag();
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
    }
}
