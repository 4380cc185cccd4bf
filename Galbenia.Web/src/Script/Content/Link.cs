/*
 * Navigation and data-bound content tags. MenuLink renders an anchor and switches to
 * ActiveCssClass when it matches the current request. SetActiveMenuLink names the active menu link
 * through a shared context key. DataLink and DataImage take their text, URL, hint and image source
 * from fixed values or row fields. FloatHintLink owns a hidden FloatHint or DataFloatHint div,
 * whose id is derived from the owner's ClientID and handed back to the owner's client script.
 * HExpandCheckBoxColumn turns its Items into one checkbox column per item in the parent GridView,
 * and HintMenu with HintMenuItem renders a hidden popup menu table.
 */
using System;
using System.Web;
using System.Collections.Generic;
using System.Web.UI;
using Galbenia.Web.Html;
using System.Text.RegularExpressions;
using Galbenia.Web.Script.UI;
using Galbenia.Web.Metadata.TableInfo;
using Galbenia.Data.Common;
using Galbenia.Utility;

namespace Galbenia.Web.Script.Content
{
    public class MenuLink : CustomLink
    {
        private string activeCssClass = null;
        /// <summary>
        /// Exact comparison of path and query is the default when ActiveType is not set.
        /// </summary>
        private MenuLinkActiveType activeType = MenuLinkActiveType.Equals;
        private string activeRegex = null;
        private string name = null;

        /// <summary>
        /// SetActiveMenuLink writes this key and MenuLink reads it. The name only counts if the
        /// SetActiveMenuLink tag has already run when the MenuLink renders.
        /// </summary>
        internal const string ActiveMenuLinkNameKey = "__ActiveMenuLinkName";

        protected override void DoRender(HtmlTextWriter writer)
        {
            if (string.IsNullOrEmpty(url))
            {
                throw new MissingAttributeException("Url");
            }

            Uri uri = context.Request.Url;

            string url2 = context.ConvertUrl(url);

            string linkUri;

            if (url.StartsWith("~/"))
            {
                linkUri = url2;
            }
            else
            {
                linkUri = new Uri(uri, url2).PathAndQuery;
            }

            string curUri = uri.PathAndQuery;

            // The three tests run in order, and each later one runs only when the earlier ones
            // failed: ActiveType comparison, then ActiveRegex, then the context name.
            bool isActive = CompareUrl(linkUri, curUri);
            if (!isActive)
            {
                if (!string.IsNullOrEmpty(activeRegex))
                {
                    // The pattern is unanchored, so it matches anywhere in the current path and
                    // query. An invalid pattern throws ArgumentException during rendering.
                    isActive = Regex.IsMatch(curUri, activeRegex);
                }
            }

            if (!isActive)
            {
                if (!string.IsNullOrEmpty(name) && context.VariableExists(ActiveMenuLinkNameKey))
                {
                    // The cast relies on the key holding a string, which is what SetActiveMenuLink
                    // stores.
                    isActive = ((string)context[ActiveMenuLinkNameKey]) == name;
                }
            }

            A link = new A(url2, text, target, hint, CssClass);
            // An active link with no ActiveCssClass keeps its normal CssClass, so being active
            // makes no visible difference.
            if (isActive && !string.IsNullOrEmpty(activeCssClass))
            {
                link.CssClass = activeCssClass;
            }

            link.Render(writer);
        }

        /// <summary>
        /// StartsWith is ordinal-prefix on the path, so a link to "/a" also matches "/ab". SameDir
        /// compares everything before the last slash, and Equals requires exact equality, query
        /// included.
        /// </summary>
        private bool CompareUrl(string linkUrl, string curUrl)
        {
            switch (activeType)
            {
                case MenuLinkActiveType.StartsWith:
                    return curUrl.StartsWith(linkUrl);
                case MenuLinkActiveType.SameDir:
                    return GetUrlDir(curUrl) == GetUrlDir(linkUrl);
                default:
                    return curUrl == linkUrl;
            }
        }

        /// <summary>
        /// The result is everything before the last slash. For example, "/x/a.aspx?id=1" gives "/x"
        /// and "/x/b.aspx" also gives "/x", so SameDir treats them as matching. A slash inside the
        /// query also counts as the last slash. Text with no slash is returned whole.
        /// </summary>
        private static string GetUrlDir(string url)
        {
            int pos = url.LastIndexOf('/');
            if (pos < 0)
            {
                return url;
            }
            else
            {
                return url.Substring(0, pos);
            }
        }

        public string ActiveCssClass
        {
            get { return activeCssClass; }
            set { activeCssClass = value; }
        }

        public MenuLinkActiveType ActiveType
        {
            get { return activeType; }
            set { activeType = value; }
        }

        public string ActiveRegex
        {
            get { return activeRegex; }
            set { activeRegex = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    }

    public class SetActiveMenuLink : Tag
    {
        private string name = null;

        /// <summary>
        /// This tag renders nothing. It only stores Name in the page context for MenuLink tags that
        /// render later.
        /// </summary>
        public override void DoTag(HtmlTextWriter writer)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new MissingAttributeException("Name");
            }

            context[MenuLink.ActiveMenuLinkNameKey] = name;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    }

    public class DataLink : CustomLink
    {
        private string dataUrlField = null;
        private string dataHintField = null;

        protected override void DoRender(HtmlTextWriter writer)
        {
            // Only a null Url fails this check, so Url = "" with no DataUrlField is accepted.
            if (string.IsNullOrEmpty(dataUrlField) && url == null)
            {
                throw new MissingAttributeException("DataUrlField 或 Url");
            }

            // Text, URL and hint each come from GetDataText, given the fixed value and its field.
            // The text field is the inherited DataField, exposed here as DataTextField.
            string linkText = GetDataText(text, DataTextField);
            string linkUrl = GetDataText(Url, DataUrlField);
            string linkHint = GetDataText(Hint, DataHintField);
            A link = new A(context.ConvertUrl(linkUrl), linkText, Target, linkHint, CssClass);
            link.Render(writer);
        }

        /// <summary>
        /// This is an alias of DataField, so setting either property sets both.
        /// </summary>
        public string DataTextField
        {
            get { return DataField; }
            set { DataField = value; }
        }

        public string DataUrlField
        {
            get { return dataUrlField; }
            set { dataUrlField = value; }
        }

        public string DataHintField
        {
            get { return dataHintField; }
            set { dataHintField = value; }
        }
    }

    public class DataImage : ContentTag
    {
        private string src = null;
        private int width = 0;
        private int height = 0;
        private string url = null;
        private string dataSrcField = null;
        private string dataUrlField = null;
        private string hint = null;
        private string dataHintField = null;
        private HAlign hAlign = HAlign.None;
        private string target = "_blank";
        private string command = null;

        protected override void DoRender(HtmlTextWriter writer)
        {
            // The image sits in a full-width table with one row and one cell. The cell carries the
            // Command as its _command attribute and, unless HAlign is None, an align attribute.
            writer.WriteBeginTable();
            writer.WriteTableAttribute();
            writer.WriteAttribute("width", "100%");
            writer.WriteBeginTr();
            writer.WriteBeginTd();
            writer.WriteAttribute("_command", Command);
            if (hAlign != HAlign.None)
            {
                writer.WriteAttribute("align", HtmlTextWriter.HAlignToString(HAlign, true));
            }

            string imageSrc = GetDataText(Src, DataSrcField);
            // The source must come out non-empty from Src or DataSrcField. This check runs after
            // the table, row and cell have been opened.
            if (string.IsNullOrEmpty(imageSrc))
            {
                throw new MissingAttributeException("DataSrcField 或 Src");
            }

            string linkHint = GetDataText(Hint, DataHintField);
            string linkUrl = GetDataText(Url, DataUrlField);

            Galbenia.Web.Html.Img image = new Galbenia.Web.Html.Img(context.ConvertUrl(imageSrc), width, height, linkHint, CssClass);
            // With no link URL the image is rendered bare; otherwise it becomes the only content
            // of an anchor to that URL.
            if (string.IsNullOrEmpty(linkUrl))
            {
                image.Render(writer);
            }
            else
            {
                new A(context.ConvertUrl(linkUrl), null, Target).AppendChild(image).Render(writer);
            }
            // These three end tags close, in order, the cell, the row and the table opened above.
            writer.WriteEndTag();
            writer.WriteEndTag();
            writer.WriteEndTag();
        }

        public string Src
        {
            get { return src; }
            set { src = value; }
        }

        public string DataSrcField
        {
            get { return dataSrcField; }
            set { dataSrcField = value; }
        }

        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        public HAlign HAlign
        {
            get { return hAlign; }
            set { hAlign = value; }
        }

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public string DataUrlField
        {
            get { return dataUrlField; }
            set { dataUrlField = value; }
        }

        public string Hint
        {
            get { return hint; }
            set { hint = value; }
        }

        public string DataHintField
        {
            get { return dataHintField; }
            set { dataHintField = value; }
        }

        public string Target
        {
            get { return target; }
            set { target = value; }
        }

        public string Command
        {
            get { return command; }
            set { command = value; }
        }
    }

    public class DataFloatHint : CustomFloatHint
    {
        protected override void DoRender(HtmlTextWriter writer)
        {
            // The hint's text is the current row's data text. Any child tags follow it inside the
            // hint div.
            RenderFloatHint(writer, this.GetRowDataText());
        }
    }

    [ChildType(new Type[] { typeof(FloatHint) }, TypeName = "FloatHintControl")]
    public class FloatHintLink : ContentControl, IFloatHintControl
    {
        private const string cFloatHintLink = "FloatHintLink";

        private string text;
        private string url;
        private string target = "_blank";
        private string hintId;

        // An empty CssClass falls back to the class name "FloatHintLink", which is also the client
        // script type name.
        protected override string GetCssClass()
        {
            if (!string.IsNullOrEmpty(CssClass))
            {
                return CssClass;
            }

            return cFloatHintLink;
        }

        protected override string GetScriptTypeName()
        {
            return cFloatHintLink;
        }

        protected override void InitScript()
        {
            base.InitScript();

            AddScriptProperty("hintId", hintId);
        }

        // The owner ID is this link's ClientID, so a link "lnk1" gets the hint id "lnk1_hint" from
        // RenderFloatHint.
        string IFloatHintControl.GetHintOwnerID()
        {
            return this.ClientID;
        }

        void IFloatHintControl.SetHintID(string value)
        {
            hintId = value;
        }

        // Only the anchor's opening is written here. Its href, target and text are written in
        // EndRender after base.EndRender has run.
        protected override void BeginRender(HtmlTextWriter writer)
        {
            writer.WriteBeginA();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            // The Url check comes after base.EndRender has already written its output, so a
            // missing Url throws partway through the anchor.
            if (string.IsNullOrEmpty(url))
            {
                throw new MissingAttributeException("Url");
            }

            writer.WriteHrefAttribute(context.ConvertUrl(url));
            writer.WriteAttribute("target", target);
            writer.WriteText(Text);
            writer.WriteEndInlineTag();

            // Child tags, including the FloatHint that sets hintId through SetHintID, are rendered
            // here.
            InvokeBody(writer);

        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public string Target
        {
            get { return target; }
            set { target = value; }
        }
    }

    public abstract class CustomFloatHint : ContentTag
    {
        private string width;

        /// <summary>
        /// Works out the hint id, gives it to the owning control, and writes the hint div, which
        /// starts hidden and absolutely positioned at 0,0. Width becomes min-width under Firefox
        /// and width elsewhere.
        /// </summary>
        protected void RenderFloatHint(HtmlTextWriter writer, string text)
        {
            // The parent must implement IFloatHintControl, because the hint reads its owner's ID
            // and writes the hint id back to it.
            if (!(parent is IFloatHintControl))
            {
                throw new ScriptTagException("请把 <FloatHint> 标签放到 IFloatHintControl 类型标签内");
            }

            IFloatHintControl owner = (IFloatHintControl)parent;
            string hintId = owner.GetHintOwnerID() + "_hint";
            owner.SetHintID(hintId);

            writer.WriteBeginDiv();
            writer.WriteClassAttribute(string.IsNullOrEmpty(CssClass) ? "FloatHint" : CssClass);
            writer.WriteIdAttribute(hintId);

            CssStyleCollection hintStyle = new CssStyleCollection();
            if (BrowserHelper.Install.IsFirefox)
            {
                hintStyle.MinWidthWithUnit = width;
            }
            else
            {
                hintStyle.WidthWithUnit = width;
            }
            hintStyle.Hidden = true;
            hintStyle.Position = "absolute";
            hintStyle.AdditionalValue = "left:0px;top:0px;";
            writer.WriteStyleAttribute(hintStyle.Value);

            // FloatHint passes null here, so its div holds only its child tags, while
            // DataFloatHint adds the row text first.
            if (text != null)
            {
                writer.WriteText(text);
            }

            InvokeBody(writer);
            writer.WriteEndTag();
        }

        public string Width
        {
            get { return width; }
            set { width = value; }
        }
    }

    [ChildType(new Type[] { }, TypeName = "Control")]
    public class FloatHint : CustomFloatHint
    {
        protected override void DoRender(HtmlTextWriter writer)
        {
            RenderFloatHint(writer, null);
        }
    }

    public class HExpandColumnItem
    {
        private string dataField;
        private string caption;

        public HExpandColumnItem(string dataField, string caption)
        {
            this.dataField = dataField;
            this.caption = caption;
        }

        public string DataField
        {
            get { return dataField; }
            set { dataField = value; }
        }

        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }
    }

    /// <summary>
    /// Add builds the item from the two strings, appends it and returns it, so the caller can
    /// adjust it further.
    /// </summary>
    public class HExpandColumnItemCollection : List<HExpandColumnItem>
    {
        public HExpandColumnItem Add(string dataField, string caption)
        {
            HExpandColumnItem item = new HExpandColumnItem(dataField, caption);
            base.Add(item);
            return item;
        }
    }

    public class HExpandCheckBoxColumn : CustomColumn
    {
        private HExpandColumnItemCollection items;

        /// <summary>
        /// This runs as a tag step and needs a GridView parent. It adds one generated column per
        /// item. Null Items adds no columns without an error, and the tag's own DoRender writes
        /// nothing.
        /// </summary>
        public override void DoTag(HtmlTextWriter writer)
        {
            if (parent == null || !(parent is GridView))
            {
                throw new ScriptTagException("请把 <HListCheckBoxColumn> 标签放到 <GridView> 标签内");
            }

            gridView = (GridView)parent;
            if (items != null)
            {
                foreach (HExpandColumnItem item in items)
                {
                    gridView.AddColumn(CreateColumnItem(gridView, item));
                }
            }
        }

        protected override void DoRender(HtmlTextWriter writer)
        {
        }

        /// <summary>
        /// AssignTo is applied before DataField and Caption are set, so the per-item field and
        /// caption overwrite whatever it assigned.
        /// </summary>
        private CustomColumn CreateColumnItem(GridView gridView, HExpandColumnItem item)
        {
            CustomColumn column = this.CreateControl<HExpandCheckBoxColumnItem>();
            column.Parent = gridView;
            AssignTo(column);
            column.DataField = item.DataField;
            column.Caption = item.Caption;
            return column;
        }

        public HExpandColumnItemCollection Items
        {
            get { return items; }
            set { items = value; }
        }

        internal class HExpandCheckBoxColumnItem : CheckBoxColumn
        {
            /// <summary>
            /// After the normal checkbox header, it adds a space and a span holding Modify and
            /// Delete command links with their icons.
            /// </summary>
            protected override void DoRenderHeaderContent(HtmlTextWriter writer)
            {
                base.DoRenderHeaderContent(writer);

                writer.WriteText("&nbsp;");
                writer.WriteBeginSpan();
                writer.WriteVisibleAttribute(true);
                RenderColumnCommand(writer, "Modify", "~/images/icons/colEdit.gif", "修改");
                RenderColumnCommand(writer, "Delete", "~/images/icons/colDel.gif", "删除");
                writer.WriteEndTag();
            }

            /// <summary>
            /// Each command is a freshly created LinkCommand. Its Command, icon path and hover text
            /// are set before it is rendered straight into the header.
            /// </summary>
            private void RenderColumnCommand(HtmlTextWriter writer, string command, string iconSrc, string iconHint)
            {
                LinkCommand link = this.CreateControl<LinkCommand>();
                link.Command = command;
                link.IconSrc = iconSrc;
                link.IconHint = iconHint;
                link.RenderTag(writer);
            }
        }
    }

    [ChildType(new Type[] { typeof(HintMenuItem) }, TypeName = "HintMenuControl")]
    public class HintMenu : ContentControl
    {
        private string onPopup = null;
        private string normalItemCssClass = "NormalHintMenuItem";
        private string activeItemCssClass = "ActiveHintMenuItem";

        protected override string GetCssClass()
        {
            if (!string.IsNullOrEmpty(CssClass))
            {
                return CssClass;
            }

            return "HintMenu";
        }

        protected override string GetScriptTypeName()
        {
            return "HintMenu";
        }

        protected override void InitScript()
        {
            base.InitScript();

            AddScriptEvent("popup", onPopup);
            AddScriptProperty("normalItemCssClass", normalItemCssClass);
            AddScriptProperty("activeItemCssClass", activeItemCssClass);
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginDiv();
        }

        // Hidden, absolute and 0,0 are set on Style before base.EndRender is called. The items are
        // then rendered as rows of a full-width table inside the div.
        protected override void EndRender(HtmlTextWriter writer)
        {
            Style.Hidden = true;
            Style.Position = "absolute";
            Style.Left = 0;
            Style.Top = 0;
            base.EndRender(writer);

            writer.WriteBeginTable();
            writer.WriteTableAttribute(0, 0, 2);
            writer.WriteWidthAttribute("100%");
            InvokeBody(writer);
            writer.WriteEndTag();

            writer.WriteEndTag();
        }

        // Width is stored in the style, not in a field, so it renders as part of the div's style.
        public string Width
        {
            get { return Style.WidthWithUnit; }
            set { Style.WidthWithUnit = value; }
        }

        public string OnPopup
        {
            get { return onPopup; }
            set { onPopup = value; }
        }

        public string NormalItemCssClass
        {
            get { return normalItemCssClass; }
            set { normalItemCssClass = value; }
        }

        public string ActiveItemCssClass
        {
            get { return activeItemCssClass; }
            set { activeItemCssClass = value; }
        }
    }

    public class HintMenuItem : ContentControl
    {
        private string text = null;
        private string onClick = null;

        public override void DoTag(HtmlTextWriter writer)
        {
            // The parent check is what makes the HintMenu cast in EndRender valid.
            if (parent == null || !(parent is HintMenu))
            {
                throw new ScriptTagException("请把 <HintMenuItem> 标签放到 <HintMenu> 标签内");
            }

            base.DoTag(writer);
        }

        protected override string GetScriptTypeName()
        {
            return "HintMenuItem";
        }

        protected override void InitScript()
        {
            base.InitScript();

            AddScriptEvent("click", onClick);
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginTr();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);

            writer.WriteBeginTd();
            // Every item renders with the normal class. The active class is only passed to the
            // menu's client script.
            writer.WriteClassAttribute(((HintMenu)parent).NormalItemCssClass);
            writer.WriteAttribute("nowrap", true);
            writer.WriteText(text);
            writer.WriteEndTag();

            writer.WriteEndTag();
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public string OnClick
        {
            get { return onClick; }
            set { onClick = value; }
        }
    }

}
