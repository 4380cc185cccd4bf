/*
 * Text output tags. CustomText writes its text in a span with the CSS class, style and an optional
 * title hint, followed by any child tags. Text renders the Text property directly. Memo sets
 * isMemo, so the text first goes through HtmlUtils.TextToHtml, with KeepWhiteSpace forwarded to
 * it. FontColor reads and writes the style colour.
 */
using System.Web;
using System.Web.UI;
using Galbenia.Web.Html;
using Galbenia.Web.Metadata.TableInfo;

namespace Galbenia.Web.Script.Content
{
    public abstract class CustomText : ContentTag
    {
        protected string text;
        protected bool isMemo = false;
        protected bool keepWhiteSpace = false;

        protected void RenderText(HtmlTextWriter writer, string text)
        {
            // Passing a null hint means no title attribute is written.
            RenderText(writer, text, null);
        }

        protected void RenderText(HtmlTextWriter writer, string text, string hint)
        {
            writer.WriteBeginSpan();
            writer.WriteClassAttribute(CssClass);

            // Only memos are converted. Plain Text output goes to WriteText unchanged.
            if (isMemo)
            {
                text = HtmlUtils.TextToHtml(text, keepWhiteSpace);
            }

            writer.WriteStyleAttribute(Style.Value);

            if (!string.IsNullOrEmpty(hint))
            {
                writer.WriteTitleAttribute(hint);
            }

            writer.WriteText(text);
            InvokeBody(writer);
            writer.WriteEndInlineTag();
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public string FontColor
        {
            get { return Style.Color; }
            set { Style.Color = value; }
        }
    }

    public class Text : CustomText
    {
        protected override void DoRender(HtmlTextWriter writer)
        {
            RenderText(writer, text);
        }
    }

    public class Memo : Text
    {
        public Memo()
        {
            // Setting the flag in the constructor means every Memo converts its text, whatever
            // properties are set afterwards.
            isMemo = true;
        }

        public bool KeepWhiteSpace
        {
            get { return keepWhiteSpace; }
            set { keepWhiteSpace = value; }
        }
    }
}
