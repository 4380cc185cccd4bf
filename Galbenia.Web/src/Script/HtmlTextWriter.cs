/*
 * Builds HTML text into a caller-supplied StringBuilder and keeps open elements on a stack, so end
 * calls need no tag name. A start tag is written as "<name" and stays open while _newElem is set,
 * which lets WriteAttribute append to it. The next text, child tag or end tag then closes it. An
 * element ended while still open becomes "<name></name>" if its name is in EndTags, and "<name />"
 * otherwise. With indenting on, block tags get two spaces per nesting level and line breaks, while
 * inline variants add no leading spaces. Calls go in the order: begin tag, attributes, content,
 * end tag.
 */
using System.Collections.Generic;
using System.Text;
using System;

namespace Galbenia.Web.Script {
    public class HtmlTextWriter {
        /// <summary>
        /// Output target. Write appends nothing when it is null.
        /// </summary>
        System.Text.StringBuilder buffer;
        bool indenting;
        /// <summary>
        /// Open elements, innermost on top. Each end call pops one, and that node's HasChildren
        /// flag decides how its end tag is indented.
        /// </summary>
        Stack<HtmlNode> nodeStack = new Stack<HtmlNode>();

        /// <summary>
        /// Set between writing "&lt;name" and closing it with "&gt;" or an end tag. Attributes are
        /// accepted only while it is set.
        /// </summary>
        bool _newElem;
        /// <summary>
        /// Indent width in spaces for the next block start tag. It grows by 2 at every start tag
        /// and shrinks by 2 at every end tag, inline ones included, so it stays balanced only when
        /// each begin is ended.
        /// </summary>
        int _depth;

        public HtmlTextWriter(StringBuilder buffer, bool indenting) {
            this.buffer = buffer;
            this.indenting = indenting;
        }

        public bool Indenting {
            get { return indenting; }
        }

        internal string Buffer {
            get { return buffer.ToString(); }
        }

        internal string PageId { get; set; }

        public void Write(string str) {
            if (buffer != null)
                buffer.Append(str);
        }

        private void Write(string str, int depth) {
            // Indentation is applied only when the writer was created with indenting on. Otherwise
            // depth is ignored.
            string indented = indenting ? new String(' ', depth) + str : str;
            Write(indented);
        }

        public void WriteText(string str) {
            // Closes a pending start tag without a line break, so the text follows ">" directly.
            // The text itself is written as given, without escaping.
            AttrCheck(false);
            Write(str);
        }

        public void WriteTextFormat(string format, params object[] args) {
            WriteText(string.Format(format, args));
        }

        public void WriteLine() {
            Write(Environment.NewLine);
        }

        /// <summary>
        /// Writes count non-breaking-space entities. A count of zero or less writes nothing.
        /// </summary>
        public void WriteSpace(int count) {
            for (int i = 0; i < count; ++i) {
                WriteText("&nbsp;");
            }
        }

        void WriteNewLine(bool newLine) {
            if (newLine && indenting) {
                WriteLine();
            }
        }

        /// <summary>
        /// Acts only on a pending start tag. When none is pending, it writes nothing and just
        /// leaves the flag false.
        /// </summary>
        void AttrCheck(bool newLine) {
            if (_newElem) {
                Write(">");
                WriteNewLine(newLine);
            }
            _newElem = false;
        }

        /// <summary>
        /// Replaces only double quotes, which would otherwise end the attribute value early. Other
        /// characters, including &amp; and &lt;, are copied as given.
        /// </summary>
        static string AttributeQuote(string value) {
            if (value.IndexOf('"') >= 0) {
                return value.Replace("\"", "&quot;");
            }
            return value;
        }

        /// <summary>
        /// Escapes a value for XML; null and empty strings are returned as they are. Carriage
        /// return maps to "&amp;#xD;" and line feed to "&amp;#xA;".
        /// </summary>
        public static string XMLQuote(string value) {
            if (string.IsNullOrEmpty(value))
                return value;
            StringBuilder builder1 = new StringBuilder();
            // Each character is either replaced by its entity, with continue skipping the plain
            // Append, or copied as is. For example, "a<b & c" becomes "a&lt;b &amp; c".
            foreach (char ch1 in value) {
                switch (ch1) {
                    case '<':
                        builder1.Append("&lt;");
                        continue;
                    case '>':
                        builder1.Append("&gt;");
                        continue;
                    case '"':
                        builder1.Append("&quot;");
                        continue;
                    case '&':
                        builder1.Append("&amp;");
                        continue;
                    case '\r':
                        builder1.Append("&#xD;");
                        continue;
                    case '\n':
                        builder1.Append("&#xA;");
                        continue;
                    case '\t':
                        builder1.Append("&#x9;");
                        continue;
                }
                builder1.Append(ch1);
            }
            return builder1.ToString();
        }

        private void DoWriteBeginTag(string tagName, int depth, bool newLine) {
            // The parent's pending start tag is closed first, so attributes written later attach
            // to the new element. The newLine flag decides whether a line break follows the
            // parent's ">".
            AttrCheck(newLine);

            Write("<" + tagName, depth);
            // Raised after this start tag is written, so this element's children indent two spaces
            // deeper than it.
            _depth += 2;

            // Marks the parent as having element children. This later puts the parent's end tag on
            // its own indented line instead of straight after text.
            if (nodeStack.Count > 0) {
                HtmlNode parent = nodeStack.Peek();
                if (!parent.HasChildren) {
                    parent.HasChildren = true;
                }
            }

            HtmlNode child = new HtmlNode();
            child.TagName = tagName;
            child.HasChildren = false;
            nodeStack.Push(child);

            _newElem = true;
        }

        private void DoWriteEndTag(int depth, bool newLine) {
            // An end call with no open element breaks the required call order and throws.
            if (nodeStack.Count == 0) {
                throw new InvalidOperationException();
            }

            HtmlNode node = nodeStack.Pop();
            string end = "</" + node.TagName + ">";

            // A start tag that is still open means no text or children were written. For example,
            // an empty div gives "<div></div>" and an empty br gives "<br />".
            if (_newElem) { //没有任何内容
                if (Array.IndexOf(EndTags, node.TagName) >= 0) {
                    Write(">" + end);
                } else {
                    Write(" />");
                }
            } else {
                // An element with children closes at its own indent. With indenting on, an outer
                // div begun at _depth 0 around a span leaves _depth at 2 when the outer one ends,
                // and subtracting 2 gives depth 0. A text-only element uses 0, so its end tag
                // follows the text directly.
                depth = node.HasChildren ? depth - 2 : 0;
                Write(end, depth);
            }

            WriteNewLine(newLine);
            _newElem = false;
            // Reduced for inline elements too, which balances the increase made when they began.
            _depth -= 2;
        }

        public void WriteBeginTag(string tagName) {
            // Block start tag: indented at the current depth. If a parent start tag is still open,
            // a line break follows that parent's ">" first.
            DoWriteBeginTag(tagName, _depth, true);
        }

        public void WriteEndTag() {
            DoWriteEndTag(_depth, true);
        }

        public void WriteAttribute(string name, string value) {
            // A null or empty value omits the attribute entirely. The optional-attribute helpers
            // below rely on this to skip unset values.
            if (string.IsNullOrEmpty(value)) {
                return;
            }

            name = name.Trim();
            if (string.IsNullOrEmpty(name)) {
                throw new ArgumentNullException("name");
            }

            string attr = " " + name + "=\"" + AttributeQuote(value) + "\"";
            // Attributes are valid only while the start tag is still open. Once text, a child or
            // an end tag has closed it, this throws.
            if (nodeStack.Count <= 0 || !_newElem) {
                throw new InvalidOperationException(
                    string.Format("写属性{0} 时标签已完成", attr)
                    );
            }

            Write(attr);
        }

        public void WriteAttribute(string name, int value) {
            WriteAttribute(name, value.ToString());
        }

        public void WriteAttribute(string name, bool value) {
            // Booleans are always written, as "true" or "false". The flag helpers below differ:
            // each writes only one of its two states.
            WriteAttribute(name, value ? "true" : "false");
        }

        private static class Attributes {
            public const string Type = "type";
            public const string Href = "href";
            public const string Id = "id";
            public const string Name = "name";
            public const string VAlign = "valign";
            public const string Value = "value";
            public const string Disabled = "disabled";
            public const string Checked = "checked";
            public const string Size = "size";
            public const string TabIndex = "tabindex";
            public const string AccessKey = "accesskey";
            public const string ReadOnly = "readonly";
            public const string For = "for";
            public const string CellSpacing = "cellspacing";
            public const string CellPadding = "cellpadding";
            public const string Border = "border";
            public const string ColumnName = "c_name";
            public const string ColumnDataField = "c_datafield";
        }

        private static class Tags {
            internal const string HtmlDocType = "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">";
            internal const string BeginHtml = "<html xmlns=\"http://www.w3.org/1999/xhtml\">";
            internal const string EndHtml = "</html>";
            public const string Title = "title";
            public const string Link = "link";
            public const string Script = "script";
            public const string Style = "style";
            public const string Body = "body";
            public const string Head = "head";
            public const string THead = "thead";
            public const string TBody = "tbody";
            public const string TFoot = "tfoot";
            public const string Br = "br";
            public const string Form = "form";
            public const string Input = "input";
            public const string TextArea = "textarea";
            public const string Button = "button";
            public const string Select = "select";
            public const string Option = "option";
            public const string Label = "label";
            public const string IFrame = "iframe";
            public const string Object = "object";
        }

        /// <summary>
        /// Writes the doctype and the html start tag straight to the buffer, outside the element
        /// stack. They are closed with WriteEndHtml; WriteEndTag would throw on an empty stack or
        /// pop some other element.
        /// </summary>
        public void WriteBeginHtml() {
            Write("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            WriteNewLine(true);
            Write("<html xmlns=\"http://www.w3.org/1999/xhtml\">");
            WriteNewLine(true);
        }

        public void WriteEndHtml() {
            // Raw text, matching WriteBeginHtml, with no line break added.
            Write("</html>");
        }

        public void WriteBeginBody() {
            WriteBeginTag("body");
        }

        public void WriteBeginHead() {
            WriteBeginTag("head");
        }

        /// <summary>
        /// The title text is not escaped. An empty or null title still gives
        /// "&lt;title&gt;&lt;/title&gt;", because WriteText closes the start tag first.
        /// </summary>
        public void WriteTitle(string title) {
            WriteTag("title", title);
        }

        /// <summary>
        /// A null or empty charset writes no meta element. Otherwise the pair goes into a name
        /// attribute, e.g. "utf-8" gives name="Content-Type" content="text/html; charset=utf-8".
        /// </summary>
        public void WriteContentType(string charset) {
            if (string.IsNullOrEmpty(charset))
                return;
            this.WriteMeta_Name("Content-Type", "text/html; charset=" + charset);
        }

        public void WriteMeta_Name(string key, string content) {
            WriteBeginTag("meta");
            WriteAttribute("name", key);
            WriteAttribute("content", content);
            WriteEndTag();
        }

        /// <summary>
        /// Content comes first and the key second, and item picks the key's attribute.
        /// ("width=device-width", "viewport") gives name="viewport" content="width=device-width",
        /// ending in " /&gt;" because meta is not in EndTags.
        /// </summary>
        public void WriteMeta(string content, string key, string item = "name") {
            WriteBeginTag("meta");
            WriteAttribute(item, key);
            WriteAttribute("content", content);
            WriteEndTag();
        }

        public void WriteMeta_HttpEquiv(string key, string content) {
            WriteBeginTag("meta");
            WriteAttribute("http-equiv", key);
            WriteAttribute("content", content);
            WriteEndTag();
        }

        /// <summary>
        /// link is not in EndTags, so the element is written self-closed as "&lt;link ... /&gt;".
        /// </summary>
        public void WriteCssLink(string href) {
            WriteBeginTag("link");
            WriteAttribute("type", "text/css");
            WriteAttribute("rel", "stylesheet");
            WriteAttribute("href", href);
            WriteEndTag();
        }

        [Obsolete("请使用WriteScriptInclude(ScriptProperty script)替换")]
        public void WriteScriptInclude(string src) {
            WriteBeginTag("script");
            WriteSrcAttribute(src);
            WriteAttribute("type", "text/javascript");
            // The empty text closes the start tag, so the element ends with "</script>" and not "
            // />". An empty src omits the src attribute.
            this.WriteText("");
            WriteEndInlineTag();
        }

        /// <summary>
        /// The type attribute is written only when non-blank, and an empty Src omits src.
        /// </summary>
        public void WriteScriptInclude(ScriptProperty script) {
            WriteBeginTag("script");
            WriteSrcAttribute(script.Src);
            if (!String.IsNullOrWhiteSpace(script.Type)) {
                WriteAttribute("type", script.Type);
            }
            this.WriteText("");
            WriteEndInlineTag();
        }

        public void WriteBeginScript() {
            WriteBeginTag("script");
            // Closing the start tag now lets the caller write the script body as content and
            // finish with WriteEndTag.
            this.WriteText("");
            WriteNewLine(true);
        }

        public void WriteBeginVBScript() {
            WriteBeginTag("script");
            // Same as WriteBeginScript, with a language attribute added before the start tag is
            // closed.
            this.WriteAttribute("language", "vbscript");
            this.WriteText("");
            WriteNewLine(true);
        }

        public void WriteBeginStyle() {
            WriteBeginTag("style");
            this.WriteAttribute("type", "text/css");
            // style is not in EndTags, so without this empty text a style element with no body
            // would end as " />".
            this.WriteText("");
            WriteNewLine(true);
        }

        public void WriteBeginIFrame() {
            WriteBeginTag("iframe");
        }

        public void WriteBeginObject() {
            WriteBeginTag("object");
        }

        public void WriteBeginForm() {
            WriteBeginTag("form");
        }

        public void WriteBeginInput() {
            WriteBeginTag("input");
        }

        public void WriteBeginTextArea() {
            WriteBeginTag("textarea");
        }

        public void WriteBeginButton() {
            WriteBeginTag("button");
        }

        public void WriteBeginSelect() {
            WriteBeginTag("select");
        }

        public void WriteBeginOption() {
            WriteBeginTag("option");
        }

        public void WriteBeginDiv() {
            WriteBeginTag("div");
        }

        public void WriteBeginSpan() {
            WriteBeginTag("span");
        }

        public void WriteBeginTable() {
            WriteBeginTag("table");
        }

        public void WriteBeginTHead() {
            WriteBeginTag("thead");
        }
        public void WriteBeginTFoot() {
            WriteBeginTag("tfoot");
        }

        public void WriteBeginTBody() {
            WriteBeginTag("tbody");
        }

        public void WriteBeginTr() {
            WriteBeginTag("tr");
        }

        public void WriteBeginTd() {
            WriteBeginTag("td");
        }

        public void WriteBeginImg() {
            WriteBeginTag("img");
        }

        public void WriteBeginA() {
            WriteBeginTag("a");
        }

        public void WriteBeginSvg() {
            WriteBeginTag("svg");
        }
        public void WriteBeginUse() {
            WriteBeginTag("use");
        }
        public void WriteColumnDataFieldAttribute(string value) {
            WriteAttribute("c_datafield", value);
        }

        public void WriteColumnNameAttribute(string value) {
            WriteAttribute("c_name", value);
        }

        public void WriteIdAttribute(string value) {
            WriteAttribute("id", value);
        }

        public void WriteNameAttribute(string value) {
            WriteAttribute("name", value);
        }

        public void WriteClassAttribute(string value) {
            WriteAttribute("class", value);
        }

        public void WriteAlignAttribute(string value) {
            WriteAttribute("align", value);
        }

        public void WriteAlignAttribute(HAlign align) {
            WriteAlignAttribute(HAlignToString(align));
        }

        public void WriteAlignAttribute(HAlign align, bool defaultLeft) {
            WriteAlignAttribute(HAlignToString(align, defaultLeft));
        }

        public void WriteVAlignAttribute(string value) {
            WriteAttribute("valign", value);
        }

        public void WriteVAlignAttribute(VAlign align) {
            WriteVAlignAttribute(VAlignToString(align));
        }

        public void WriteTypeAttribute(string value) {
            WriteAttribute("type", value);
        }

        public void WriteValueAttribute(string value) {
            WriteAttribute("value", value);
        }

        public void WriteStyleAttribute(string value) {
            WriteAttribute("style", value);
        }

        public void WriteTitleAttribute(string value) {
            WriteAttribute("title", value);
        }

        public void WriteSrcAttribute(string value) {
            WriteAttribute("src", value);
        }

        public void WriteHrefAttribute(string value) {
            WriteAttribute("href", value);
        }

        public void WriteXHrefAttribute(string value) {
            WriteAttribute("xlink:href", value);
        }

        /// <summary>
        /// Writes style="display:none" only for false; true writes nothing.
        /// </summary>
        public void WriteVisibleAttribute(bool visible) {
            if (!visible) {
                WriteStyleAttribute("display:none");
            }
        }

        /// <summary>
        /// Written only for a disabled element, as disabled="true".
        /// </summary>
        public void WriteEnabledAttribute(bool value) {
            if (!value) {
                WriteAttribute("disabled", "true");
            }
        }

        public void WriteCheckedAttribute(bool value) {
            if (value) {
                WriteAttribute("checked", "true");
            }
        }

        public void WriteSizeAttribute(int value) {
            if (value > 0) {
                WriteAttribute("size", value);
            }
        }

        /// <summary>
        /// Only positive widths are written. Text values such as "100%" go through the string
        /// overload.
        /// </summary>
        public void WriteWidthAttribute(int value) {
            if (value > 0) {
                WriteAttribute("width", value);
            }
        }

        public void WriteWidthAttribute(string value) {
            WriteAttribute("width", value);
        }

        /// <summary>
        /// Only positive heights are written; zero and negatives are omitted.
        /// </summary>
        public void WriteHeightAttribute(int value) {
            if (value > 0) {
                WriteAttribute("height", value);
            }
        }

        public void WriteHeightAttribute(string value) {
            WriteAttribute("height", value);
        }

        /// <summary>
        /// Values from -1 upward are written, so -1 and 0 appear in the markup while -2 and lower
        /// are omitted.
        /// </summary>
        public void WriteTabIndexAttribute(int value) {
            if (value >= -1) {
                WriteAttribute("tabindex", value);
            }
        }

        /// <summary>
        /// The null character means no access key and writes nothing.
        /// </summary>
        public void WriteAccessKeyAttribute(char value) {
            if (value > 0) {
                WriteAttribute("accesskey", value.ToString());
            }
        }

        public void WriteReadOnlyAttribute(bool value) {
            if (value) {
                WriteAttribute("readonly", "true");
            }
        }

        public void WriteTableAttribute() {
            // Writes border, cellspacing and cellpadding as "0". Int values are always written,
            // since their text is never empty.
            WriteTableAttribute(0, 0, 0);
        }

        public void WriteTableAttribute(bool borderCollapse) {
            WriteTableAttribute();
            if (borderCollapse) {
                // Adds a style attribute after the three table attributes when collapse is
                // requested.
                WriteStyleAttribute("border-collapse:collapse");
            }
        }

        public void WriteTableAttribute(int border, int cellSpacing, int cellPadding) {
            WriteAttribute("border", border);
            WriteAttribute("cellspacing", cellSpacing);
            WriteAttribute("cellpadding", cellPadding);
        }

        public void WriteBeginInlineTag(string tagName) {
            // No leading spaces and no line break before the tag, so it can sit inside running
            // text. The depth counter still grows.
            DoWriteBeginTag(tagName, 0, false);
        }

        public void WriteEndInlineTag() {
            // Passes depth 2, which the HasChildren step turns into 0 either way, so an inline end
            // tag is never indented.
            DoWriteEndTag(2, true);
        }

        public void WriteEndInlineTag(bool newLine) {
            DoWriteEndTag(2, newLine);
        }

        public void WriteBr() {
            // Uses the indented block start tag but the inline end, giving "<br />" followed by a
            // line break.
            this.WriteBeginTag("br");
            this.WriteEndInlineTag();
        }

        public void WriteInlineBr() {
            // No indentation and no line break on either side.
            this.WriteBeginInlineTag("br");
            this.WriteEndInlineTag(false);
        }

        public void WriteLabel(string text, string forId, char accessKey, bool visible, string textColor) {
            this.WriteInlineLabel(text, forId, accessKey, visible, true, textColor, null, null);
        }

        public void WriteInlineLabel(string text, string forId, char accessKey, bool visible, bool newLine, string textColor,
            string labelStyle, string labeCssClass, string hint = null,string end="_label") {
            this.WriteBeginInlineTag("label");
            // When forId is given, the label gets the id forId plus end and a for attribute of
            // forId. "user" with the default end gives id="user_label" for="user".
            if (!string.IsNullOrEmpty(forId)) {
                WriteIdAttribute(forId + end);
                WriteAttribute("for", forId);
            }
            WriteClassAttribute(labeCssClass);
            WriteAccessKeyAttribute(accessKey);
            WriteVisibleAttribute(visible);
            WriteAttribute("title", hint);
            // labelStyle takes precedence; textColor is used only when no style text is given.
            if (!string.IsNullOrEmpty(labelStyle)) {
                WriteStyleAttribute(labelStyle);
            } else if (!string.IsNullOrEmpty(textColor)) {
                WriteStyleAttribute("color:" + textColor);
            }

            // The text is written unescaped, with the access key letter underlined as
            // GetAccessKeyHtml builds it.
            this.WriteText(GetAccessKeyHtml(text, accessKey));
            this.WriteEndInlineTag(newLine);
        }

        public void WriteInlineImage(string src) {
            this.WriteInlineImage(src, "absbottom");
        }

        public void WriteInlineImage(string src, string align) {
            this.WriteBeginInlineTag("img");
            // An empty src drops both src and align, leaving "<img />".
            if (!string.IsNullOrEmpty(src)) {
                WriteSrcAttribute(src);
                WriteAlignAttribute(align);
            }
            this.WriteEndInlineTag(false);
        }

        private static string GetUnderlineHtml(char accessKey) {
            return "<u>" + accessKey.ToString() + "</u>";
        }

        /// <summary>
        /// Underlines the first matching letter, case-sensitively. "Save" with 'S' gives
        /// "&lt;u&gt;S&lt;/u&gt;ave", and with 'x' gives "Save(&lt;u&gt;x&lt;/u&gt;)". Key 0
        /// returns the text unchanged, and a null text with 'x' gives "(&lt;u&gt;x&lt;/u&gt;)".
        /// </summary>
        private static string GetAccessKeyHtml(string text, char accessKey) {
            if (accessKey == 0) {
                return text;
            }
            if (text != null) {
                int index = text.IndexOf(accessKey);
                if (index >= 0) {
                    return text.Substring(0, index) + GetUnderlineHtml(accessKey) + text.Substring(index + 1);
                }
            }
            return text + "(" + GetUnderlineHtml(accessKey) + ")";
        }

        public void WriteText(string text, char accessKey) {
            WriteText(GetAccessKeyHtml(text, accessKey));
        }

        /// <summary>
        /// Block start, then text, then the inline end, so the end tag follows the text on the same
        /// line.
        /// </summary>
        void WriteTag(string tagName, string text) {
            WriteBeginTag(tagName);
            this.WriteText(text);
            this.WriteEndInlineTag();
        }

        public void WriteBeginComment() {
            // Goes through WriteText so that a pending start tag is closed before the comment
            // opens.
            WriteText("<!-- ");
        }

        public void WriteEndComment() {
            WriteText("-->");
            WriteLine();
        }

        /// <summary>
        /// Elements that get an explicit end tag even when empty, e.g. "&lt;td&gt;&lt;/td&gt;".
        /// Every other empty element is self-closed.
        /// </summary>
        static readonly string[] EndTags = new string[] {"div", "tr", "td", "span", "textarea",
            "form", "iframe", "a", "object", "script", "table"};

        public static string HAlignToString(HAlign hAlign, bool defaultLeft) {
            switch (hAlign) {
                case HAlign.Center:
                    return "center";
                case HAlign.Right:
                    return "right";
                default:
                    // With defaultLeft true, Left and any unlisted value map to empty text.
                    // WriteAttribute skips empty values, so WriteAlignAttribute(HAlign.Left)
                    // writes no align attribute.
                    return defaultLeft ? String.Empty : "left";
            }
        }

        public static string HAlignToString(HAlign hAlign) {
            return HAlignToString(hAlign, true);
        }

        public static string VAlignToString(VAlign vAlign) {
            switch (vAlign) {
                case VAlign.Top:
                    return "top";
                case VAlign.Bottom:
                    return "bottom";
                default:
                    // Any value other than Top or Bottom gives empty text, so WriteVAlignAttribute
                    // then writes nothing.
                    return String.Empty;
            }
        }

        public static string ImageAlignToString(ImageAlign hAlign) {
            switch (hAlign) {
                case ImageAlign.Left:
                    return "left";
                case ImageAlign.Right:
                    return "right";
                case ImageAlign.Top:
                    return "top";
                case ImageAlign.Middle:
                    return "middle";
                case ImageAlign.Bottom:
                    return "bottom";
                case ImageAlign.AbsMiddle:
                    return "absmiddle";
                case ImageAlign.AbsBottom:
                    return "absbottom";
                default:
                    // Unlisted values give empty text, so an attribute built from it is omitted.
                    return String.Empty;
            }
        }

        /// <summary>
        /// Stack entry for one open element: its name, used for the end tag, and whether an element
        /// child began inside it.
        /// </summary>
        class HtmlNode {
            internal string TagName;
            internal bool HasChildren;
        }
    }
}
