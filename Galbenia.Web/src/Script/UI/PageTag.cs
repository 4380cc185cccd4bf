/*
 * Renders a page tag in one of three forms. A normal request gets a full HTML document. An async
 * request gets a string of length-prefixed delta blocks. A page part gets a div fragment whose
 * registrations are handed to the root page. While the body renders, child tags call the
 * Register/Add methods to collect CSS links, script includes, style and script blocks, and init
 * scripts in this instance. Those collections are written out only after the body, so the body
 * must render before anything reads them. The static TagScript.GspxResolveCache, locked on every
 * access, carries resolved page HTML between requests under the page ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.Concurrent;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.IO;
using Galbenia.Web.Configuration;
using Galbenia.Web.Common;
using Galbenia.Web.Html;
using Galbenia.Collections;
using Galbenia.IO;
using Galbenia.Reflection;
using Galbenia.Web.Ajax;
using Galbenia.Web.Printer;
using Galbenia.Web.Script.Actions;
using Galbenia.Web.Script.Core;
using Galbenia.Web.Script.Internal;
using Galbenia.Web.Session;
using Galbenia.Web.Sessions;
using Galbenia.Web.Validation;
using Galbenia.Web.Touch;
using Galbenia.Common;

namespace Galbenia.Web.Script.UI
{
    [ChildType(typeof(WebControl), typeof(Hotkey), typeof(LiteralControl), typeof(WebServiceTag), typeof(RunTag), typeof(Report), typeof(Content.SimpleHtmlTag),
        TypeName = "Control")]
    [NotChildType(typeof(TabPage), typeof(Column), typeof(Content.HintMenuItem), typeof(Content.PanelCaption), typeof(Content.PanelTab), typeof(Content.LinkCommandParam), typeof(Content.CustomColumn))]
    public class PageTag : Tag
    {
        //用于预生成JSLResouce文件，保证JS缓存值稳定
        public bool HasConfigData;

        /// <summary>
        /// Separates the length, type and content fields of a delta block. Because the content is
        /// length-prefixed, the content itself may contain this character.
        /// </summary>
        const char LengthEncodeDelimiter = '|';
        /// <summary>
        /// Copied from writer.Indenting in DoTag. When true, ScriptAppendLine adds newlines and
        /// GetIdent returns four spaces, so generated script is readable; otherwise it is written
        /// as one run.
        /// </summary>
        bool isDebuggingOutput;
        /// <summary>
        /// False only for IE with a major version below 6. In that case DoRenderPage writes no
        /// script includes, and DoRenderScript emits an alert instead of the page script.
        /// </summary>
        bool isSupportedBrowser = true;

        /// <summary>
        /// The set* flags record whether the FullWindow or AllowResize setter ran, so the init
        /// script emits set_fullWindow and set_allowResize only for values that were given
        /// explicitly.
        /// </summary>
        bool fullWindow;
        bool setFull;
        bool allowResize = Settings.DefaultAllowResizeForm;
        bool setResize;
        /// <summary>
        /// MinWidth and MinHeight are emitted to the client only when greater than zero, so 0 means
        /// "not set".
        /// </summary>
        int minWidth = 0;
        int minHeight = 0;
        string title = "无标题页";
        string icon = String.Empty;
        string charset = GalbeniaWebSection.ApplicationSettings.DefaultEncodingName;
        string id;

        /// <summary>
        /// Filled on the first read of ConfigGUID and not rebuilt after that.
        /// </summary>
        string configGUID;
        string skinName;
        /// <summary>
        /// When false, the dataBind call gets a second argument, false.
        /// </summary>
        bool bindAll = true;

        /// <summary>
        /// Holds either the value assigned to DataSource or an object built from the first DataRow;
        /// see the DataSource setter.
        /// </summary>
        object dataSource;

        object tag; // attribute: Tag   description:可自定义添加的Object对象
        string cssClass; //attribute: CssClass
        string actionType; //attribute: ActionType
        string onResize; //attribute: OnResize
        string onLoaded; // attribute: OnLoaded
        string onClose; // attribute: OnClose
        string onChange; // attribute: OnChange
        string onActive; // attribute: OnActive
        string onDeactive; // attribute: OnDeactive
        string closeButton; // attribute: CloseButton
        HAlign hAlign = HAlign.None;
        VAlign vAlign = VAlign.None;
        /// <summary>
        /// Client ID of the control to focus. It is sent as an activeControl delta block on async
        /// requests, or passed to form.focusActiveControl on full pages.
        /// </summary>
        string activeControl;

        //设置使用的ActionType
        string[] actionScriptPaths;
        /// <summary>
        /// Both are filled by InitActionType from the ActionType attribute. actionId stays null
        /// when there is no action name, and several methods test that null to decide whether to
        /// emit action code.
        /// </summary>
        string actionTypeName;
        string actionId;

        CssStyleCollection style = new CssStyleCollection();
        /// <summary>
        /// NameValueCollection created with the default constructor, so keys match
        /// case-insensitively. Assigning to an existing key replaces its value and keeps the key's
        /// original position in the output order.
        /// </summary>
        NameValueCollection cssLinks = new NameValueCollection();
        NameValueCollection scriptIncludes = new NameValueCollection();
        /// <summary>
        /// Script includes described by ScriptProperty. Entries with After == 1 are written after
        /// the other entries in this dictionary, but still before scriptIncludes.
        /// </summary>
        IDictionary<string, ScriptProperty> scriptItems = new Dictionary<string, ScriptProperty>();
        /// <summary>
        /// Keyed by the source URL itself. During full-page and page-part rendering, an entry is
        /// skipped when scriptIncludes already has the same key.
        /// </summary>
        NameValueCollection afterScriptIncludes = new NameValueCollection();
        /// <summary>
        /// These lists are created on the first AddStyleBlock or AddScriptBlock call. Null
        /// therefore means nothing was added, and the render paths test for null before using them.
        /// </summary>
        IList<string> styleBlocks;
        IList<string> scriptBlocks;
        /// <summary>
        /// Init scripts of every page part, concatenated in the order the parts rendered. They are
        /// spliced into this page's Sys.Application init function ahead of the page's own form
        /// setup.
        /// </summary>
        string pagePartInitScripts;
        /// <summary>
        /// IDs of the page parts rendered under this root. They are sent to the client as a JSON
        /// array in form._addChilds.
        /// </summary>
        IList<string> pagePartIDs;
        IList<string> initScripts = new List<string>();
        /// <summary>
        /// Created lazily by the Metas property. AddMetas writes one name meta for each entry.
        /// </summary>
        NameValueCollection metas;

        /// <summary>
        /// Created lazily by the Serializer property. Validation rendering uses this field
        /// directly, so it is null if nothing has read Serializer yet.
        /// </summary>
        JavaScriptSerializer serializer;

        /// <summary>
        /// Maps a validation node name to the type whose rules ValidationManager renders. The data
        /// source is registered under the empty key.
        /// </summary>
        Dictionary<string, Type> validationTypes = new Dictionary<string, Type>();

        /// <summary>
        /// ID to ScriptControl, used by AddControl to reject a second control with the same ID on
        /// this page.
        /// </summary>
        Hashtable controls = new Hashtable();
        /// <summary>
        /// Prefix to the last number handed out by GetControlID.
        /// </summary>
        Hashtable controlIds = new Hashtable();
        string internalId;

        public PageTag()
        {
        }


        /// <summary>
        /// Entry point for rendering. It reads the browser and indenting state, parses ActionType,
        /// makes sure the shared cache has an entry for this page ID, and then picks page-part,
        /// delta or full-page output from the page stage and request kind.
        /// </summary>
        public override void DoTag(HtmlTextWriter writer)
        {
            var request = context.Request;
            // A missing request counts as supported. For example, IE with MajorVersion 5 sets this
            // to false; any browser not reported as "IE" sets it to true.
            isSupportedBrowser = request == null || request.Browser.Browser != "IE" || request.Browser.MajorVersion >= 6;
            isDebuggingOutput = writer.Indenting;

            //ActionType
            InitActionType();

            // The entry is created under the lock, and only if absent, so two concurrent requests
            // for the same page do not both call Add. CachedGspxResolve later stores the rendered
            // HTML into this entry.
            if (TagScript.GspxResolveCache != null)
            lock (TagScript.GspxResolveCache)
            if (!TagScript.GspxResolveCache.ContainsKey(ID))
            {
                TagScript.GspxResolveCache.Add(ID, new TagScript.GspxResolveItem());
            }

            // The RunPagePart stage takes priority; the async or full-page choice is made only
            // outside it.
            if (context.PageStage != PageStage.RunPagePart)
            {
                if (!IsAsyncRequest)
                {
                    DoRenderPage(writer);
                }
                else
                {
                    DoRenderDelta(writer);
                }
            }
            else
            {
                DoRenderPagePart(writer);
            }
        }

        /// <summary>
        /// Must run before any script generation, because GetScriptEvent, DoPrepareInitScript and
        /// CheckRegisterOtherScriptInclude all read the fields set here. With ID "abc" and a
        /// non-empty action name, actionId becomes "$abc$__action".
        /// </summary>
        private void InitActionType()
        {
            ParseActionType(actionType, out actionTypeName, out actionScriptPaths);
            if (!String.IsNullOrEmpty(actionTypeName))
            {
                actionId = "$" + ID + "$" + "__action";
            }
        }

        /// <summary>
        /// Splits "Name, a.js, b.js" into the trimmed name "Name" and the trimmed paths ["a.js",
        /// "b.js"]. With no comma, the whole string becomes the name untrimmed and no paths are
        /// set. A null value leaves both outputs null.
        /// </summary>
        private static void ParseActionType(string actionType, out string actionTypeName, out string[] actionScriptPaths)
        {
            if (actionType != null)
            {
                var parts = actionType.Split(',');
                if (parts.Length >= 2)
                {
                    actionTypeName = parts[0].Trim();
                    actionScriptPaths = new string[parts.Length - 1];
                    for (int i = 1; i < parts.Length; i++)
                    {
                        actionScriptPaths[i - 1] = parts[i].Trim();
                    }
                }
                else
                {
                    actionTypeName = actionType;
                    actionScriptPaths = null;
                }
            }
            else
            {
                actionTypeName = null;
                actionScriptPaths = null;
            }
        }

        /// <summary>
        /// Splits a comma list and trims each part. Empty segments stay as empty strings, so "a,,b"
        /// gives ["a", "", "b"]; a null input gives null.
        /// </summary>
        static string[] ParseTestJs(string testJs)
        {
            string[] result = null;
            if (testJs != null)
            {
                string[] splits = testJs.Split(',');
                result = new string[splits.Length];
                for (int i = 0; i < splits.Length; i++) result[i] = splits[i].Trim();
            }
            return result;
        }

        /// <summary>
        /// Builds the client expression for an event attribute. If InlineEventHandler.Parse accepts
        /// the text, which it may also rewrite, that text is used as is. Without an action, the
        /// name passes through unchanged. A name with a dot after its first character is kept.
        /// Otherwise the name is bound to the action object: "onSave" on page "abc" becomes
        /// $createDelegate($abc$__action,"onSave").
        /// </summary>
        internal string GetScriptEvent(string method)
        {
            if (InlineEventHandler.Parse(ref method))
            {
                return method;
            }
            if (actionId == null)
            {
                return method;
            }
            return method.IndexOf('.') > 0 ? method : "$createDelegate(" + actionId + ",\"" + method + "\")";
        }

        /// <summary>
        /// Per-prefix counters for this page instance start at 1. Calling with "btn" returns
        /// "btn1", then "btn2"; a different prefix starts its own count.
        /// </summary>
        internal string GetControlID(string prefix)
        {
            int count;
            if (!controlIds.ContainsKey(prefix))
            {
                count = 1;
            }
            else
            {
                count = (int)controlIds[prefix] + 1;
            }
            controlIds[prefix] = count;
            return prefix + count;
        }

        /// <summary>
        /// Prefixes the ID with the page ID so that controls from different pages on one client do
        /// not collide. For page "abc", "name" becomes "$abc$name"; null or empty input is returned
        /// unchanged.
        /// </summary>
        public string GetControlClientID(string id)
        {
            string clientID = id;
            if (!string.IsNullOrEmpty(id))
            {
                clientID = "$" + ID + "$" + id;
            }
            return clientID;
        }

        /// <summary>
        /// Renders a page part as a div carrying its own ID. It then copies every CSS link, script
        /// include, style block and init script it collected into the root PageTag, which writes
        /// them out. The context's RootTag must be a PageTag for the cast to succeed.
        /// </summary>
        void DoRenderPagePart(HtmlTextWriter writer)
        {
            // Called before the copying below so that the controller proxy and action scripts are
            // included in what gets forwarded.
            CheckRegisterOtherScriptInclude();
            writer.WriteBeginDiv();
            writer.WriteClassAttribute(CssClass);
            writer.WriteIdAttribute(ID);
            InvokeBody(writer);
            writer.WriteEndTag();

            PageTag root = (PageTag)context.RootTag;
            foreach (var key in cssLinks)
            {
                root.RegisterCssLink((string)key, cssLinks[(string)key]);
            }

            foreach (var scriptItem in scriptItems)
                root.RegisterScriptInclude(scriptItem.Key, scriptItem.Value);

            foreach (var key in scriptIncludes)
            {
                root.RegisterScriptInclude((string)key, scriptIncludes[(string)key]);
            }

            // After-includes become ordinary includes on the root, except where a normal include
            // with the same key already exists on this part.
            foreach (string key in afterScriptIncludes)
            {
                if (string.IsNullOrEmpty(scriptIncludes[key]))
                {
                    root.RegisterScriptInclude(key, afterScriptIncludes[key]);
                }
            }

            if (styleBlocks != null)
            {
                foreach (var styleBlock in styleBlocks)
                    root.AddStyleBlock(styleBlock);
            }

            StringBuilder script = new StringBuilder();
            // The part's form setup is generated with isAsync false and becomes part of the root's
            // init function through AddPagePartInitScript.
            DoPrepareInitScript(script, false);

            //20151111 加入新页面，将url的内容重载
            script.Append("form.set_url('~/").Append(context.PageInfo.ScriptPath).Append("');");
            // The set_url call above always makes the script non-empty, so this branch runs for
            // every page part. It stores the part's script and ID on the root.
            if (script.Length > 0)
            {
                ScriptAppendLine(script);
                // The root appends this to pagePartInitScripts and adds the ID to pagePartIDs.
                // Both are read when the root builds its own script.
                root.AddPagePartInitScript(script.ToString());
                root.AddPagePart(ID);
            }
        }

        /// <summary>
        /// Builds the full HTML document. Framework CSS and scripts are registered first, so they
        /// come first in their collections. The body is then rendered into a buffer, which lets
        /// registrations made by child tags during rendering reach the head. After that the script
        /// includes and init script are appended to the body, and finally the head and buffered
        /// body are written to the real writer.
        /// </summary>
        internal void DoRenderPage(HtmlTextWriter writer)
        {
            string rootPath = galbeniaWebResourceRootPath;
            RegisterCssLink("__common", rootPath + "skins/galbenia.min.css");
            RegisterCssLink("__iconfont", rootPath + "skins/iconfont.css");
            RegisterCssLink("__jalvitecfont", rootPath + "IconFont/iconfont.css");
            RegisterScriptInclude("__jalvitecfontjs", rootPath + "IconFont/iconfont.js");

            // Must come after the framework links but before RegisterUserSkin, so that the skin
            // CSS precedes user and global styles in the head.
            string skinPath = GetSkinPath(rootPath);

            RegisterCssLink("__skin", skinPath + "ui.css");
            RegisterUserSkin();
            RegisterAdditionalCss();
            RegisterGlobalStyles();
            RegisterLanguageScript();
            RegisterPlugInsScripts();
            RegisterGalbeniaScripts();
            RegisterGlobalScripts();

            if (GalbeniaWebSection.ApplicationSettings.IsWebUnitAssembly)
            {
                RegisterScriptResourceInclude("Galbenia.WebUnit", "js/assert.js");
            }

            // The body goes to a separate writer with the same indenting as the outer one. That
            // way the head, which is written later, can include CSS registered while the body was
            // rendering.
            StringBuilder bodyBuilder = new StringBuilder(65536);
            var bodyWriter = new HtmlTextWriter(bodyBuilder, writer.Indenting);
            bodyWriter.WriteBeginBody();
            bodyWriter.WriteClassAttribute(HtmlUtils.JoinCssClass(SkinName, CssClass));
            bodyWriter.WriteStyleAttribute(style.Value);
            bodyWriter.PageId = ID;
            // When the resolve cache setting is on, the body is not rendered here. A loading
            // placeholder is written instead, and the extra client scripts registered in
            // RegisterGalbeniaScripts are added.
            if (!Settings.GspxResolveCache)
            {
                InvokeBody(bodyWriter);
            }
            else
            {
                bodyWriter.WriteText("<div id='LoadingFirst' class='Loading'><span class='iconfont LoadingIcon'></span>正在加载...</div>");
            }
            // Registers the controller's web-service proxy and any action scripts into
            // scriptIncludes just before the includes are written out.
            CheckRegisterOtherScriptInclude();

            // For browsers flagged unsupported, no script includes are written at all.
            if (isSupportedBrowser)
            {
                // +AfterScriptIncludes;
                IDictionary<string, ScriptProperty> afters = new Dictionary<string, ScriptProperty>();
                // Dictionary entries are split in one pass. Entries with After == 1 are held back
                // and written after the rest, and they are collected under the ScriptProperty's
                // own Key.
                foreach (var scriptItem in scriptItems)
                {
                    var item = scriptItem.Value;
                    if (item.After == 1)
                    {
                        afters.Add(item.Key, item);
                    }
                    else
                    {
                        bodyWriter.WriteScriptInclude(item);
                    }

                }

                foreach (var afterItem in afters)
                {
                    var item = afterItem.Value;
                    bodyWriter.WriteScriptInclude(item);
                }


                // NameValueCollection index access follows insertion order, so includes come out
                // in the order they were first registered.
                for (int i = 0; i < scriptIncludes.Count; i++)
                {
                    bodyWriter.WriteScriptInclude(scriptIncludes[i]);
                }

                // After-includes are written last and skip any key already written as a normal
                // include.
                for (int i = 0; i < afterScriptIncludes.Count; i++)
                {
                    string key = afterScriptIncludes[i];
                    if (string.IsNullOrEmpty(scriptIncludes[key]))
                    {
                        bodyWriter.WriteScriptInclude(key);
                    }
                }

            }

            // No script element is written when there is no init script, page-part script or
            // script block.
            if (initScripts.Count > 0 || pagePartInitScripts != null || scriptBlocks != null)
            {
                DoRenderScript(bodyWriter, rootPath, SkinName, skinPath);
            }

            bodyWriter.WriteEndTag();

            // The head is produced only now. By this point the body and the script generation have
            // finished adding CSS links and style blocks.
            writer.WriteBeginHtml();
            writer.WriteBeginHead();
            writer.WriteTitle(title);
            writer.WriteContentType(charset);
            AddMetas(writer);
            AddWebIcon(writer);
            AddCssStyle(writer);
            writer.WriteEndTag();
            writer.Write(bodyBuilder.ToString());
            writer.WriteEndHtml();
        }

        /// <summary>
        /// Reads a comma-separated style list. Entries starting with "http" (which includes https)
        /// are used as is, "~/" paths are converted to app URLs, and anything else is resolved as a
        /// web resource of the pages assembly. Each URL is also its own key, so a repeated URL is
        /// registered once.
        /// </summary>
        private void RegisterGlobalStyles()
        {
            if (Settings.ILoadStatics == null)
            {
                return;
            }

            var styles = Settings.ILoadStatics.GetStyles();
            if (string.IsNullOrEmpty(styles))
            {
                return;
            }

            var styleArr = styles.Split(',');
            foreach (var s in styleArr)
            {
                var url = s;
                if (!url.StartsWith("http"))
                {
                    url = s.StartsWith("~/")
                        ? context.ConvertUrl(s)
                        : Page.GetWebResourceUrl(GalbeniaWebSection.ApplicationSettings.PagesAssembly, s);
                }
                RegisterCssLink(url);
            }
        }

        /// <summary>
        /// Each comma-separated entry is registered as both key and source, with no URL conversion,
        /// unlike RegisterGlobalStyles.
        /// </summary>
        private void RegisterGlobalScripts()
        {
            if (Settings.ILoadStatics == null)
            {
                return;
            }

            var scripts = Settings.ILoadStatics.GetScripts();
            if (string.IsNullOrEmpty(scripts))
            {
                return;
            }

            foreach (var key in scripts.Split(','))
            {
                RegisterScriptInclude(key, key);
            }
        }

        /// <summary>
        /// Applies the global UI setting stored under "globalSkin". A "cssText" value is used
        /// verbatim and takes precedence over "grid". A "grid" value is expanded into active-row
        /// and hover-row rules; for example, selectedBg "#eee" yields
        /// ".GridBodyRow.active{background-color:#eee;...}". The skin script is registered whenever
        /// the feature is enabled, even if no setting is stored.
        /// </summary>
        private void RegisterUserSkin()
        {
            if (!Settings.EnableGlobalUIConfig)
            {
                return;
            }
            RegisterGalbeniaScriptResourceInclude("js/skin.js");
            var uiSetting = FormConfig.LoadData("globalSkin");
            if (uiSetting == null)
            {
                return;
            }

            string uiCssText = "";
            if (uiSetting.ContainsKey("cssText"))
            {
                uiCssText = uiSetting.GetValue<string>("cssText");
            }
            else if (uiSetting.ContainsKey("grid"))
            {
                var gridSetting = uiSetting.GetValue<IHashObject>("grid");
                // The doubled braces are format-string escapes for literal CSS braces.
                // Placeholders 0 to 3 take the selected background and text colors, then the hover
                // background and text colors.
                uiCssText = string.Format(@".GridBodyRow.active{{background-color:{0};color:{1};}} .GridBodyRow:hover, .GridBodyRow.hover{{background-color:{2};color:{3};}}",
                    gridSetting["selectedBg"], gridSetting["selectedText"], gridSetting["hoverBg"], gridSetting["hoverText"]);
            }

            if (string.IsNullOrEmpty(uiCssText))
            {
                return;
            }

            AddStyleBlock(uiCssText);
        }

        /// <summary>
        /// Same URL rules as RegisterGlobalStyles except there is no "http" pass-through: anything
        /// that does not start with "~/" is treated as a web resource name.
        /// </summary>
        private void RegisterAdditionalCss()
        {
            var styleList = GalbeniaWebSection.ApplicationSettings.AdditionalCssList;
            if (styleList == null)
            {
                return;
            }
            foreach (var s in styleList)
            {
                var url = s.StartsWith("~/") ? context.ConvertUrl(s) : Page.GetWebResourceUrl(GalbeniaWebSection.ApplicationSettings.PagesAssembly, s);
                RegisterCssLink(url);
            }
        }

        /// <summary>
        /// If the language provider throws, the error is logged and the page renders without the
        /// "__language" include instead of failing.
        /// </summary>
        private void RegisterLanguageScript()
        {
            if (Settings.ILanguage == null)
            {
                return;
            }

            string url = null;
            try
            {
                url = Settings.ILanguage.GetScriptUrl(null);
            }
            catch (Exception)
            {
                Logging.Log.Error("获取语言包地址出错---------Settings.ILanguage.GetScriptUrl()");
            }


            if (!string.IsNullOrEmpty(url))
            {
                RegisterScriptInclude("__language", url);
            }
        }

        /// <summary>
        /// Linked stylesheets are written before the inline styles, and all style blocks go into a
        /// single style element with no separator between them.
        /// </summary>
        void AddCssStyle(HtmlTextWriter writer)
        {
            for (int i = 0; i < cssLinks.Count; i++)
            {
                writer.WriteCssLink(cssLinks[i]);
            }

            if (styleBlocks != null && styleBlocks.Count > 0)
            {
                writer.WriteBeginStyle();

                for (int i = 0; i < styleBlocks.Count; i++)
                {
                    writer.WriteText(styleBlocks[i]);
                }

                writer.WriteEndTag();
            }

        }

        void AddWebIcon(HtmlTextWriter writer)
        {
            if (!String.IsNullOrEmpty(icon))
            {
                writer.WriteBeginTag("link");
                writer.WriteAttribute("rel", "shortcut icon");
                writer.WriteAttribute("type", "image/x-icon");
                writer.WriteAttribute("href", icon);
                writer.WriteEndInlineTag();
            }
        }

        /// <summary>
        /// The three renderer and compatibility metas are always written. Entries from the Metas
        /// collection follow only if that collection was ever created.
        /// </summary>
        private void AddMetas(HtmlTextWriter writer)
        {
            writer.WriteMeta("webkit", "renderer", "name");
            writer.WriteMeta("webkit", "force-rendering", "name");
            writer.WriteMeta("IE=Edge,chrome=1", "X-UA-Compatible", "http-equiv");

            if (metas == null)
            {
                return;
            }

            foreach (var key in metas.Keys)
            {
                writer.WriteMeta_Name((string)key, metas[(string)key]);
            }
        }

        /// <summary>
        /// Defaults a blank attribute name to "name" and passes the arguments to
        /// HtmlTextWriter.WriteMeta in content, key, attribute-name order.
        /// </summary>
        void WriteMeta(HtmlTextWriter writer, string key, string content, string nameKey)
        {
            if (string.IsNullOrWhiteSpace(nameKey))
            {
                nameKey = "name";
            }

            writer.WriteMeta(content, key, nameKey);
        }

        /// <summary>
        /// Builds the async response as a sequence of length-prefixed blocks: pageId, optional
        /// titles, showVersionTips, html, styles, includes, the script block and activeControl, in
        /// that order. The client reads blocks by type, and includes keep the same ordering rules
        /// as the full page.
        /// </summary>
        void DoRenderDelta(HtmlTextWriter writer)
        {
            StringBuilder output = new StringBuilder();
            DoPrepareDeltaBlock(output, "pageId", ID);
            if (!String.IsNullOrEmpty(title))
            {
                DoPrepareDeltaBlock(output, "pageTitle", title);
            }
            if (!String.IsNullOrEmpty(SubTitle))
            {
                DoPrepareDeltaBlock(output, "pageSubTitle", SubTitle);
            }

            // Rendering the HTML first lets child tags register their includes and init scripts
            // before those are serialized below. When cached HTML is returned instead, the body is
            // not run and those child registrations do not happen.
            string html = GetHtml(writer);

            CheckRegisterOtherScriptInclude();

            //输出一个标识 showVersionTips
            DoPrepareDeltaBlock(output, "showVersionTips", Galbenia.Configuration.AppSettings.GetString("Galbenia.ShowVersionTips"));

            DoPrepareDeltaBlock(output, "html", html);

            if (styleBlocks != null && styleBlocks.Count > 0)
            {
                // Style blocks are sent with their relative url("...") references rewritten
                // against the page's resource directory; see GetStyleBlocks.
                DoPrepareDeltaBlock(output, "styleBlock", GetStyleBlocks());
            }

            for (int i = 0; i < cssLinks.Count; i++)
            {
                string newAdded = cssLinks[i];
                DoPrepareDeltaBlock(output, "styleInclude", newAdded);
            }

            // +AfterScriptIncludes
            IDictionary<string, ScriptProperty> afters = new Dictionary<string, ScriptProperty>();
            foreach (var scriptItem in scriptItems)
            {
                var item = scriptItem.Value;
                if (item.After == 1)
                {
                    afters.Add(scriptItem.Key, item);
                }
                else
                {
                    DoPrepareDeltaBlock(output, "scriptInclude", item.Src);
                }
 
            }

            foreach (var afterItem in afters)
            {
                var item = afterItem.Value;
                DoPrepareDeltaBlock(output, "scriptInclude", item.Src);
            }

            for (int i = 0; i < scriptIncludes.Count; i++)
            {
                DoPrepareDeltaBlock(output, "scriptInclude", scriptIncludes[i]);
            }

            // Unlike full-page rendering, every after-include is sent here with no check against
            // scriptIncludes.
            for (int i = 0; i < afterScriptIncludes.Count; i++)
            {
                DoPrepareDeltaBlock(output, "scriptInclude", afterScriptIncludes[i]);
            }

            if (initScripts.Count > 0 || pagePartInitScripts != null || scriptBlocks != null)
            {
                // With isAsync true, DoPrepareScript leaves out the global variables, client
                // settings, set_scriptPath and focus calls, and the form is fetched with
                // getForm(..., true).
                DoPrepareDeltaBlock(output, "scriptBlock", DoPrepareScript(true, null, null));
            }

            if (!string.IsNullOrEmpty(activeControl))
            {
                DoPrepareDeltaBlock(output, "activeControl", activeControl);
            }

            writer.Write(output.ToString());
        }

        public bool IsAsyncRequest
        {
            get { return context.IsAsyncRequest; }
        }

        /// <summary>
        /// Both root-path properties return an empty string outside a web context. They differ only
        /// in the flag passed to GetAssemblyWebResourceRootPath.
        /// </summary>
        string galbeniaWebResourceRootPath
        {
            get { return context.IsWeb ? PageInfo.GetAssemblyWebResourceRootPath("Galbenia.Web", true) : String.Empty; }
        }

        string GalbeniaScriptResourceRootPath
        {
            get
            {
                return context.IsWeb
                           ? PageInfo.GetAssemblyWebResourceRootPath("Galbenia.Web", false)
                           : String.Empty;
            }
        }

        /// <summary>
        /// Indentation for generated script lines: four spaces when debugging output, otherwise
        /// null, which StringBuilder.Append writes as nothing.
        /// </summary>
        string GetIdent()
        {
            return isDebuggingOutput ? new string(' ', 4) : null;
        }


        /// <summary>
        /// Returns the page HTML for a delta response. A non-empty cached string for this ID wins.
        /// Otherwise the body is rendered into a "PageBlock" div, with alignment classes added, and
        /// the result is stored in the cache.
        /// </summary>
        string GetHtml(HtmlTextWriter writer)
        {
            if (TagScript.GspxResolveCache != null)
            {
                TagScript.GspxResolveItem item;
                lock (TagScript.GspxResolveCache)
                if (TagScript.GspxResolveCache.TryGetValue(this.ID, out item))
                {
                    if (!string.IsNullOrEmpty(item.GspxResolved))
                    {
                        return item.GspxResolved;
                    }
                }
            }

            StringBuilder builder = new StringBuilder(65536);
            HtmlTextWriter htmlText = new HtmlTextWriter(builder, writer.Indenting);
            htmlText.PageId = ID;
            string css = HtmlUtils.JoinCssClass("PageBlock", cssClass);
            // VAlign.Middle adds "VMiddle"; any other value except None adds "VBottom".
            if (vAlign != VAlign.None)
            {
                css = HtmlUtils.JoinCssClass(css, vAlign == VAlign.Middle ? "VMiddle" : "VBottom");
            }
            // Horizontal alignment classes are added only when resizing is off. For example,
            // HAlign.Center with AllowResize false adds "HCenter", while with AllowResize true no
            // class is added.
            if (HAlign != HAlign.None && !allowResize)
            {
                css = HtmlUtils.JoinCssClass(css, HAlign == HAlign.Center ? "HCenter" : "HRight");
            }

            htmlText.WriteBeginDiv();
            htmlText.WriteClassAttribute(css);
            htmlText.WriteStyleAttribute(style.Value);
            InvokeBody(htmlText);
            htmlText.WriteEndTag();

            // Must run after the div is closed so that the stored buffer holds the complete
            // markup.
            CachedGspxResolve(htmlText);

            return builder.ToString();
        }

        /// <summary>
        /// Stores the rendered HTML under the page ID. The lookup uses writer.PageId, which GetHtml
        /// sets to this ID, and the entry written is this.ID. If no entry exists yet, an empty one
        /// is added instead, so the HTML is stored only when DoTag created the entry first.
        /// </summary>
        void CachedGspxResolve(HtmlTextWriter writer)
        {
            string pageKey = writer.PageId;


            if (TagScript.GspxResolveCache == null)
            {
                return;
            }

            TagScript.GspxResolveItem item;
            lock (TagScript.GspxResolveCache)
            if (TagScript.GspxResolveCache.TryGetValue(pageKey, out item))
            {
                // DoTag adds the entry for this ID before rendering whenever the cache exists, so
                // this is the normal path.
                TagScript.GspxResolveCache[this.ID].GspxResolved = writer.Buffer;
                return;
            }

            lock (TagScript.GspxResolveCache)
            {
                if (!TagScript.GspxResolveCache.TryGetValue(pageKey, out item))
                {
                    TagScript.GspxResolveCache.Add(pageKey, new TagScript.GspxResolveItem());
                }
            }
        }

        /// <summary>
        /// Joins the style blocks one per line and rewrites each url(" so that relative paths
        /// resolve against the page's directory. For ScriptPath "Orders/Edit.gspx" the slash is at
        /// index 6, so the prefix is the resource base plus "Orders/". A path with no slash, or one
        /// starting with '/', adds only the base. Only double-quoted url( forms are rewritten.
        /// </summary>
        string GetStyleBlocks()
        {
            StringBuilder output = new StringBuilder();
            for (int i = 0; i < styleBlocks.Count; i++)
            {
                output.AppendLine(styleBlocks[i]);
            }

            string blocks = output.ToString();

            string url;
            int index;
            url = context.PageInfo.ScriptPath;
            index = url.LastIndexOf('/');
            var webResourcePath = GetWebResourceBasePath();
            if (index > 0)
                webResourcePath += url.Substring(0, index + 1);

            return blocks.Replace("url(\"", "url(\"" + webResourcePath);
        }

        /// <summary>
        /// These static helpers let callers outside a page render build redirect and error blocks
        /// in the same delta format.
        /// </summary>
        internal static void PrepareAsyncPageRedirectBlock(StringBuilder output, string content)
        {
            DoPrepareDeltaBlock(output, "redirect", content);

        }
        internal static void PrepareAsyncPageErrorBlock(StringBuilder output, string content)
        {
            DoPrepareDeltaBlock(output, "error", content);
        }

        /// <summary>
        /// Appends one block as length|type|content|. For example, type "pageId" with content "abc"
        /// gives "3|pageId|abc|", and null content gives "0|pageId||". The length is string.Length,
        /// a count of UTF-16 characters, which is what lets the content contain the delimiter.
        /// </summary>
        static void DoPrepareDeltaBlock(StringBuilder output, string type, string content)
        {
            if (content == null)
            {
                content = String.Empty;
            }

            // Invariant culture keeps the length in plain ASCII digits whatever the server
            // culture.
            output.Append(content.Length.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(LengthEncodeDelimiter);
            //(|content.length||id||content|)
            output.Append(type).Append(LengthEncodeDelimiter);
            output.Append(content).Append(LengthEncodeDelimiter);
        }

        /// <summary>
        /// Wraps the page script in a script element. For unsupported browsers, only an alert about
        /// the version is written.
        /// </summary>
        void DoRenderScript(HtmlTextWriter writer, string rootPath, string skinName, string skinPath = null)
        {
            writer.WriteBeginScript();

            if (isSupportedBrowser)
            {
                writer.Write(DoPrepareScript(false, rootPath, skinName, skinPath));
            }
            else
            {
                writer.Write("alert('当前浏览器的版本低于6.0，请升级到更高版本后再使用本系统');");
            }
            writer.WriteEndTag();
        }

        /// <summary>
        /// Script blocks are concatenated with no separator, so each block must end its own
        /// statements.
        /// </summary>
        void DoPrepareGspxScriptBlock(StringBuilder script)
        {
            if (scriptBlocks != null && scriptBlocks.Count > 0)
            {
                for (int i = 0; i < scriptBlocks.Count; i++)
                {
                    script.Append(scriptBlocks[i]);
                }
                ScriptAppendLine(script);
            }
        }

        void ScriptAppendLine(StringBuilder script)
        {
            if (isDebuggingOutput)
            {
                script.AppendLine();
            }
        }

        /// <summary>
        /// Builds the statements that set up the client form object. When there are no init scripts
        /// and no page parts, nothing is emitted. Properties, contexts, URLs, help, params and
        /// config data are set before form.doInit. Data binding, validation nodes, events, the
        /// close button and child parts come after doInit.
        /// </summary>
        void DoPrepareInitScript(StringBuilder script, bool isAsync)
        {
            if (initScripts.Count == 0 && pagePartIDs == null)
            {
                return;
            }

            string ident = GetIdent();

            // JS: var form = Sys.Application.getForm("${Id}");
            script.Append(ident).Append("var form = Sys.Application.getForm(\"");
            // For ID "abc" on a full page this produces: var form = Sys.Application.getForm("abc",
            // false);
            script.Append(ID).Append("\", ").Append(isAsync ? "true" : "false").Append(");");
            ScriptAppendLine(script);

            // The action object is created before the init scripts, so those scripts can refer to
            // the local variable action.
            if (actionId != null)
            {
                script.Append(ident);
                script.Append("var action").Append(" = ");
                script.Append("$createAction(\"").Append(actionTypeName).Append("\", \"").Append(actionId).Append("\", form);");
                ScriptAppendLine(script);
            }

            for (int i = 0; i < initScripts.Count; i++)
            {
                script.Append(ident).Append(initScripts[i]);
                ScriptAppendLine(script);
            }

            // Controller client params are serialized to JSON and passed to form.setContexts.
            var controller = Context.PageInfo.Controller;
            if (controller != null && controller.ClientParams != null)
            {
                script.Append(ident).Append("form.setContexts(");
                script.Append(Serializer.Serialize(controller.ClientParams));
                script.Append(");");
            }

            // The client call is guarded by an existence test, so forms without set_internalId
            // skip it.
            script.Append(ident).Append("if (form.set_internalId) { form.set_internalId(\"");
            script.Append(InternalID).Append("\"); }");
            ScriptAppendLine(script);
            // JS: form.set_configId("");
            if (!string.IsNullOrWhiteSpace(ConfigID) && ConfigID != "0")
            {
                script.Append(ident).Append("form.set_configId(\"");
                script.Append(ConfigID).Append("\");");
            }
            // Always emitted. With no ConfigID the value is InternalID followed by an underscore.
            script.Append(ident).Append("form.set_configGUID('").Append(ConfigGUID).Append("');");

            if (setResize)
            {
                //equal to AllowResize
                script.Append(ident).Append("form.set_allowResize(").Append(allowResize ? "true" : "false").Append(");");
            }

            if (setFull)
            {
                //equal to FullWindow
                script.Append(ident).Append("form.set_fullWindow(").Append(fullWindow ? "true" : "false").Append(");");
            }

            //MinHeight/MinWidth
            if (minWidth > 0)
            {
                script.Append(ident).Append("form.set_minWidth(").Append(minWidth).Append(");");
            }

            if (minHeight > 0)
            {
                script.Append(ident).Append("form.set_minHeight(").Append(minHeight).Append(");");
            }

            // The root URL is the application root path joined directly with the page's RootPath.
            script.Append(ident).Append("form.set_rootUrl(").Append("\"")
                .Append(WebUtils.AppRootPath + context.PageInfo.RootPath).Append("\");");
            ScriptAppendLine(script);
            script.Append(ident).Append("form.set_baseUrl(\"").Append(context.PageInfo.BaseUrl).Append("\");");
            ScriptAppendLine(script);

            script.Append(ident).Append("form.set_resourcePath(\"").Append(GetWebResourceBasePath()).Append("\");");

            ScriptAppendLine(script);

            if (Settings.HelpManager != null)
            {
                var helpInfo = Settings.HelpManager.GetHelpInfo(InternalID);
                if (helpInfo != null)
                {
                    script.Append(ident).Append("form.set_helpInfo(");
                    script.Append(Serializer.Serialize(helpInfo.ToObject()));
                    script.Append(");");
                    ScriptAppendLine(script);
                }
            }

            // Full pages set the script path once through Sys.Application.set_scriptPath in
            // DoPrepareScript; async forms get it here.
            if (isAsync)
            {
                script.Append(ident).Append("form.set_scriptPath(\"").Append(context.PageInfo.ScriptPath).Append("\");");
                ScriptAppendLine(script);
            }

            if (HasConfigData)
            {
                // Loads the stored form configuration under ConfigGUID; nothing is emitted when
                // none is stored.
                var formConfig = FormConfig.LoadData(ConfigGUID);
                if (formConfig != null)
                {
                    script.Append(ident).Append("form.set_configData(");
                    script.Append(Serializer.Serialize(formConfig));
                    script.Append(");");
                }
            }

            // Query string parameters are used when present. Form fields are sent only when the
            // query string is empty. Null keys are skipped, and a key with several values is sent
            // as the comma-joined string that NameValueCollection returns.
            if (context.Request != null)
            {
                var urlParam = context.Request.QueryString;

                if (urlParam.Count == 0)
                {
                    urlParam = context.Request.Form;
                }

                if (urlParam.Count > 0)
                {
                    IDictionary<string, object> ps = new Dictionary<string, object>();
                    foreach (var key in urlParam.AllKeys)
                    {
                        //AllKeys array contains 'null' element 会出现key为null
                        if (!String.IsNullOrEmpty(key))
                        {
                            ps.Add(key, urlParam[key]);
                        }
                    }
                    script.Append(ident).Append("form.set_params(");
                    script.Append(Serializer.Serialize(ps));
                    script.Append(");");
                    ScriptAppendLine(script);
                }
            }

            // When the page has a web service, doInit receives the controller's static instance;
            // otherwise Append(null) adds nothing and the call is form.doInit().
            script.Append(ident).Append("form.doInit(")
                .Append(context.PageInfo.HasWebService ? context.PageInfo.ControllerName + "._staticInstance" : null)
                .Append(");");
            ScriptAppendLine(script);

            if (actionId != null)
            {
                script.Append(ident).Append("action.noRefreshFormula && action.noRefreshFormula(form);");
                ScriptAppendLine(script);
            }

            // The serialized JSON is embedded in a single-quoted JS string. Backslashes are
            // doubled before quotes are escaped; the reverse order would double the backslashes
            // added for the quotes. The data source's type is also registered under the empty key
            // so its validation rules are rendered below.
            if (dataSource != null)
            {
                validationTypes.Add("", dataSource.GetType());

                script.Append(ident).Append("form.dataBind(");
                script.Append("'").Append(Serializer.Serialize(dataSource).Replace("\\", @"\\").Replace("'", @"\'"));
                script.Append("'");
                if (!bindAll)
                {
                    script.Append(",false");
                }
                script.Append(");");
                ScriptAppendLine(script);
            }

            // Type-based nodes always use set. For context rules, a Type value uses set under the
            // control's client ID ("$abc$key"). A ValidationRule uses set only for an empty key
            // and add otherwise, and keeps the raw key.
            foreach (var item in validationTypes)
            {
                string validationScript;
                if (ValidationManager.RenderScript(item.Value, out validationScript, serializer))
                {
                    DoAppendValidationScript(script, ident, true, item.Key, validationScript);
                }
            }

            foreach (var rule in context.ValidationRules)
            {
                string key = rule.Key;
                object tr = rule.Value;
                string validationScript;
                if (tr is Type)
                {
                    if (ValidationManager.RenderScript((Type)tr, out validationScript, serializer))
                    {
                        DoAppendValidationScript(script, ident, true, GetControlClientID(key), validationScript);
                    }
                }
                else if (ValidationManager.RenderScriptFromRule(key, (ValidationRule)tr, out validationScript, serializer))
                {
                    DoAppendValidationScript(script, ident, String.IsNullOrEmpty(key), key, validationScript);
                }
            }

            // Each non-empty handler becomes form.add_<name>(<expr>, true), with the expression
            // built by GetScriptEvent.
            AddFormEvent(script, ident, "active", onActive);
            AddFormEvent(script, ident, "deactive", onDeactive);
            AddFormEvent(script, ident, "close", onClose);
            AddFormEvent(script, ident, "change", onChange);

            AddFormEvent(script, ident, "loaded", onLoaded);
            AddFormEvent(script, ident, "resize", onResize);

            //CloseButton
            if (!String.IsNullOrEmpty(closeButton))
            {
                // Serialized, so the value reaches the client as a JSON string literal.
                script.Append(ident).Append("form.set_closeButton(");
                script.Append(Serializer.Serialize(closeButton));
                script.Append(");");
                ScriptAppendLine(script);
            }

            // Lets the root form know which page-part forms were initialized inside its init
            // function.
            if (pagePartIDs != null)
            {
                script.Append(ident).Append("form._addChilds(");
                script.Append(Serializer.Serialize(pagePartIDs));
                script.Append(");");
                ScriptAppendLine(script);
            }
        }

        void AddFormEvent(StringBuilder script, string ident, string name, string value)
        {
            if (!String.IsNullOrEmpty(value))
            {
                script.Append(ident).Append("form.add_" + name + "(");
                script.Append(GetScriptEvent(value)).Append(", true);");
                ScriptAppendLine(script);
            }
        }

        /// <summary>
        /// The page's web resource URL with a null path, used as the base for resource-relative
        /// paths.
        /// </summary>
        private string GetWebResourceBasePath()
        {
            return GetWebResourceUrl(null);
        }

        /// <summary>
        /// Assembles the whole page script. Script blocks come first, outside any function. If
        /// there are init scripts or page parts, a full page then declares the global resource
        /// variables and initializes client settings. Everything form-related goes inside a
        /// Sys.Application init function named after the page. When only script blocks exist, just
        /// those blocks are returned.
        /// </summary>
        string DoPrepareScript(bool isAsync, string rootPath, string skinName, string skinPath = "")
        {
            StringBuilder script = new StringBuilder();

            DoPrepareGspxScriptBlock(script);

            if (initScripts.Count > 0 || pagePartInitScripts != null)
            {
                if (!isAsync)
                {
                    if (GalbeniaWebSection.ApplicationSettings.IsWebUnitAssembly)
                    {
                        script.Append("var __testing = true;");
                        ScriptAppendLine(script);
                    }

                    //输出当前皮肤对应的资源文件路径
                    if (!string.IsNullOrEmpty(skinPath) && Themes.ThemeManager.ISkinProvider != null)
                    {
                        Themes.SkinInfo skin;
                        if (Themes.ThemeManager.TryGetSkin(this.SkinName, out skin))
                        {
                            var resourceHost = Themes.ThemeManager.ISkinProvider.GetSkinJsResourceHost(skin.Assembly.GetName().Name + "/" + skin.SkinPath);
                            if (!string.IsNullOrEmpty(resourceHost))
                            {
                                skinPath = resourceHost;
                            }
                        }
                    }

                    // These globals come before Sys.Application.initialize and the init function
                    // that follow in the same script.
                    script.Append("var __galbeniaResourceURI = ").Append("\"").Append(rootPath).Append("\";");
                    ScriptAppendLine(script);

                    script.Append("var __webResourceURI = ").Append("\"").Append(GetWebResourceBasePath()).Append("\";");
                    ScriptAppendLine(script);

                    script.Append("var __skinBaseURI = ").Append("\"").Append(rootPath).Append("skins/\";");
                    ScriptAppendLine(script);

                    script.Append("var __skinName = ").Append("\"").Append(skinName).Append("\";");
                    ScriptAppendLine(script);

                    script.Append("var __skinPath = ").Append("\"").Append(skinPath).Append("\";");
                    ScriptAppendLine(script);

                    script.Append("var __rootURI = ").Append("\"").Append(WebUtils.AppRootPath).Append("\";");
                    ScriptAppendLine(script);

                    //目前采用常常态IE优先，无法改变
                    script.Append("var __isStandard = " + (BrowserHelper.Install.IsStandard ? 1 : 0) + ";");

                    //当IIS中配置的虚拟目录下存在多个gspx，记录他们之间的pathmap
                    script.Append("var __pathMapName = '" + PageInfo.RootPathName + "';");
                    ScriptAppendLine(script);

                    DoPrepareClientSession(script);

                    DoPrepareClientSettings(script);
                }


                // For ID "abc" this opens: Sys.Application.add_init(function $abc$__init() {
                script.Append("Sys.Application.add_init(function $").Append(ID).Append("$__init() {");
                ScriptAppendLine(script);

                string ident = GetIdent();

                if (!isAsync)
                {
                    script.Append(ident).Append("Sys.Application.set_scriptPath(\"");
                    script.Append(context.PageInfo.ScriptPath).Append("\");");
                    ScriptAppendLine(script);
                    ScriptAppendLine(script);

                }

                // Part scripts come first and each declares var form for its own form. JS var is
                // function-scoped, so the root's later var form reassigns the same variable, and
                // the root's statements then act on the root form.
                script.Append(pagePartInitScripts);
                DoPrepareInitScript(script, isAsync);

                if (!isAsync)
                {
                    ScriptAppendLine(script);

                    // Focus is requested only when no page parts were rendered. A null
                    // activeControl gives form.focusActiveControl().
                    if (pagePartInitScripts == null)
                    {
                        script.Append(ident).Append("form.focusActiveControl(");
                        if (!string.IsNullOrEmpty(activeControl))
                        {
                            script.Append('"').Append(activeControl).Append('"');
                        }
                        script.Append(");");
                        ScriptAppendLine(script);
                    }

                    // The session flag limits the monitor window to once per session. The
                    // window.focus call follows for the reason given in the existing note.
                    if (InternalUtils.IsDebuggingSql(Context.HttpContext))
                    {
                        var session = Context.HttpContext.Session;
                        if (session["__HasSqlMonitor"] == null)
                        {
                            session["__HasSqlMonitor"] = true;

                            script.Append(ident).AppendFormat("window.open('{0}_Sys/Admin/SqlMonitor.gspx', '__SqlMonitor');", WebUtils.AppRootPath);
                            ScriptAppendLine(script);
                            //为什么需要，因为上面打开后，打开的页面会获取焦点，后面用IE打开Alert时就会出现EXception:无效的目标
                            script.Append(ident).Append("window.focus();");
                            ScriptAppendLine(script);
                        }
                    }
                }

                script.Append("});");
                ScriptAppendLine(script);
            }

            return script.ToString();
        }

        /// <summary>
        /// With a store configured, its data for this page is serialized into the global
        /// window.$user.
        /// </summary>
        void DoPrepareClientSession(StringBuilder script)
        {
            if (Settings.ClientSessionStore == null)
            {
                return;
            }

            ClientSessionStoreEntity entity = new ClientSessionStoreEntity();
            entity.PageID = ID;
            entity.HttpContext = Context.HttpContext;

            var ret = Settings.ClientSessionStore.GetData(entity);
            script.Append("window.$user=").Append(Serializer.Serialize(ret)).Append(";");


        }

        /// <summary>
        /// The report and printer settings are added to the cloned client settings before the
        /// result is serialized into Sys.Application.initialize.
        /// </summary>
        void DoPrepareClientSettings(StringBuilder script)
        {
            var settings = Settings.ClientSettings.Clone();

            //设置报表参数
            ReportInit(settings);

            PrinterSettings.GetPrinterClientSettings().CopyTo(settings);

            script.Append("Sys.Application.initialize(")
                .Append(Serializer.Serialize(settings)).Append(");");

            ScriptAppendLine(script);
        }

        /// <summary>
        /// Only when a report initializer is configured does the client settings object get a
        /// ReportConfig entry, filled by that initializer.
        /// </summary>
        void ReportInit(IHashObject clientSettings)
        {
            var reportInit = Settings.ReportConfig;
            if (reportInit == null)
            {
                return;
            }

            var reportConfig = new ReportConfig();
            reportInit.Init(reportConfig);
            clientSettings["ReportConfig"] = reportConfig;
        }

        /// <summary>
        /// For isSet true, name "x" and rule script S, this appends form.setValidationNode("x", S);
        /// isSet false gives addValidationNode.
        /// </summary>
        void DoAppendValidationScript(StringBuilder script, string ident, bool isSet, string name, string validationScript)
        {
            script.Append(ident).Append("form.").Append(isSet ? "set" : "add").Append("ValidationNode(\"");
            script.Append(name).Append("\", ").Append(validationScript).Append(");");
            ScriptAppendLine(script);
        }

        /// <summary>
        /// 注册一个CSS导入块。
        /// </summary>
        /// <param name="url">CSS导入块的链接地址。</param>
        /// <remarks>
        /// 当 url 参数相同时，后一个 RegisterCssLink 会覆盖前一个。
        /// </remarks>
        public void RegisterCssLink(string url)
        {
            RegisterCssLink(url, url);
        }
        /// <summary>
        /// 注册一个CSS导入块。
        /// </summary>
        /// <param name="key">CSS导入块的标识名。</param>
        /// <param name="url">CSS导入块的链接地址。</param>
        /// <remarks>
        /// 当 key 参数相同时，后一个 RegisterCssLink 会覆盖前一个。
        /// </remarks>
        public void RegisterCssLink(string key, string url)
        {
            cssLinks[key] = url;
        }

        public void RegisterScriptInclude(string src)
        {
            RegisterScriptInclude(src, src);
        }

        public void RegisterScriptInclude(string key, string src)
        {
            // PageBase中可以利用OnLoad_Injection保存特殊的脚本块，减少在xsl中定义script。
            // 因为脚本应该是唯一的，而有可能在多处使用，所以可能被多次定义。
            // 此时使用Replace而不使用Add，避免后定义无效。
            // PageBase中提供了进一步的方法来规避该问题。
            // 脚本应该在外部被引用，且只在一个地方引用，不应该多次引用
            scriptIncludes[key] = src;
        }



        /// <summary>
        /// The source is its own key, so registering the same URL twice keeps a single entry.
        /// </summary>
        public void RegisterAfterScriptInclude(string src)
        {
            afterScriptIncludes[src] = src;
        }

        /// <summary>
        /// Removing first means a repeated key replaces the earlier property instead of making
        /// Dictionary.Add throw. Unlike the NameValueCollections, these keys compare
        /// case-sensitively.
        /// </summary>
        public void RegisterScriptInclude(string key, ScriptProperty property)
        {
            if (scriptItems.ContainsKey(key))
            {
                scriptItems.Remove(key);
            }

            scriptItems.Add(key, property);
        }

        /// <summary>
        /// Same replacement rule, keyed by the property's own Key.
        /// </summary>
        public void RegisterScriptInclude(ScriptProperty property)
        {
            string key = property.Key;
            if (scriptItems.ContainsKey(key))
            {
                scriptItems.Remove(key);
            }

            scriptItems.Add(key, property);
        }


        /// <summary>
        /// 注册引用一个面页的WebService。
        /// </summary>
        /// <remarks>
        /// 可以在注册Service时通过设置ShortName参数指定，服务的短名字。
        /// 例如：
        /// Page.RegisterScriptInclude(&quot;JobList&quot;, &quot;Status/Services/StatusList.asmx&quot;, &quot;StatusListService&quot;)
        /// &lt;input id="btnSearch1" onclick="$invoke(StatusListService.QueryByKeyword, {keyword:'ss'})" type="button" value="查询1" /&gt;
        /// </remarks>
        /// <param name="assemblyName"></param>
        /// <param name="typeName">所要引用的服务类型全名，不包含命名空间。例如：JobListService。</param>
        public void RegiserWebServiceScriptInclude(string assemblyName, string typeName)
        {
            // For assembly "Biz" and type "OrderService" the include is AppRootPath +
            // "Biz/OrderService.ajax/js", registered with that URL as its key.
            RegisterScriptInclude(WebUtils.AppRootPath + assemblyName + "/" + typeName + ".ajax/js");
        }

        void RegisterPlugInsScripts()
        {
            RegisterGalbeniaScriptResourceInclude("js/md5.js");
            RegisterGalbeniaScriptResourceInclude("js/then.js");
            RegisterGalbeniaScriptResourceInclude("js/big.js");
            RegisterGalbeniaScriptResourceInclude("js/math.min.js");
        }

        void RegisterGalbeniaScripts()
        {
            RegisterGalbeniaScriptResourceInclude("js/galbenia.js");
            RegisterGalbeniaScriptResourceInclude("js/controls.js");
            RegisterGalbeniaScriptResourceInclude("js/galbeniaEx.js");

            // With the resolve cache on, three more framework scripts are included; the body
            // placeholder written in DoRenderPage relies on this setting too.
            if (Settings.GspxResolveCache)
            {
                RegisterGalbeniaScriptResourceInclude("js/grid.js");
                RegisterGalbeniaScriptResourceInclude("js/controlsEx.js");
                RegisterGalbeniaScriptResourceInclude("js/content.js");
            }
        }

        /// <summary>
        /// Can run on the page-part, full-page and delta paths. Repeat calls only overwrite the
        /// same keys. The controller proxy is keyed "__" + ID and carries an assembly version tag
        /// in its query. Action script paths go through the PathMap, and TestJs extras are added
        /// only when the page has action script paths.
        /// </summary>
        void CheckRegisterOtherScriptInclude()
        {
            if (context.PageInfo.HasController && context.PageInfo.HasWebService)
            {
                RegisterScriptInclude("__" + ID, context.PageInfo.WebMethodBasePath + "/js?v=" + Utils.ResourceUtils.GetAssemblyVersionTag(context.PageInfo.AssemblyName));
            }

            if (actionScriptPaths != null)
            {
                foreach (string path in actionScriptPaths)
                {
                    string newPath;
                    string assemblyName;
                    if (!ParseActionScriptPath(path, out newPath, out assemblyName))
                    {
                        RegisterScriptResourceInclude(path);
                    }
                    else
                    {
                        RegisterScriptResourceInclude(assemblyName, newPath);
                    }
                }

                // 输出当前页面，强制加载依赖的业务JS文件，用于严格测试
                // 比如：http://127.0.0.1/Resource.gspx?TestJs=MsgBus.js,Status/GetStatusService
                // 在没有refresh缓存的情况下，确保所有js一定能够被加载
                if (context.Request != null)
                {
                    var testJs = context.Request.QueryString["TestJs"];
                    if (!string.IsNullOrEmpty(testJs))
                    {
                        var tmp = ParseTestJs(testJs);
                        if (tmp != null)
                        {
                            foreach (string path in tmp)
                            {
                                RegisterScriptResourceInclude(PageInfo.RootAssemblyName, path);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the first path segment through PathMap to an assembly. If PathMap maps "Biz" to
        /// "Biz.Assembly", then "Biz/js/a.js" returns true with newPath "js/a.js". A path with no
        /// '/', a leading '/', or an unmapped segment returns false and leaves the path unchanged.
        /// </summary>
        internal static bool ParseActionScriptPath(string path, out string newPath, out string assemblyName)
        {
            newPath = path;
            assemblyName = null;
            var pathMap = GalbeniaWebSection.ApplicationSettings.PathMap;
            if (pathMap != null)
            {
                int index = path.IndexOf('/');
                if (index > 0)
                {
                    string name = newPath.Substring(0, index);
                    assemblyName = (string)pathMap[name];
                    if (!string.IsNullOrEmpty(assemblyName))
                    {
                        newPath = newPath.Substring(index + 1);
                        return true;
                    }
                }
            }
            return false;
        }

        public string GetWebResourceUrl(string path)
        {
            return context.PageInfo.GetWebResourceUrl(path);
        }



        public string GetGalbeniaWebResourceUrl(string path)
        {
            return galbeniaWebResourceRootPath + path;
        }

        /// <summary>
        /// The skin chosen by the user in the session wins, then a skin set on this tag, then the
        /// application default.
        /// </summary>
        public string SkinName
        {
            get
            {
                string getUserSkinName = Themes.ThemeManager.GetUserSkinName(context.Session);
                if (!string.IsNullOrEmpty(getUserSkinName))
                {
                    return getUserSkinName;
                }

                if (!String.IsNullOrEmpty(skinName))
                {
                    return skinName;
                }

                return GalbeniaWebSection.ApplicationSettings.DefaultSkinName;
            }
            set
            {
                skinName = value;
            }
        }

        string getSkinBasePath(string skinName)
        {
            return "skins/" + skinName + "/";
        }

        /// <summary>
        /// Resource skins resolve against their own assembly's resource root, and file skins
        /// against the application root. An unknown skin falls back to skins/&lt;name&gt;/ under
        /// the given root. Path.Combine returns the second part alone when that part starts with
        /// '/'.
        /// </summary>
        string GetSkinPath(string galbeniaResourceRootPath)
        {
            Themes.SkinInfo skin = null;
            if (Themes.ThemeManager.TryGetSkin(this.SkinName, out skin))
            {
                if (skin.IsResources)
                {
                    galbeniaResourceRootPath = context.IsWeb
                        ? PageInfo.GetAssemblyWebResourceRootPath(skin.GetAssemblyName(), true)
                        :
                            String.Empty;
                    return Path.Combine(galbeniaResourceRootPath, skin.SkinPath);
                }
                else
                {
                    return Path.Combine(WebUtils.AppRootPath, skin.SkinPath);
                }
            }

            string path = Path.Combine(galbeniaResourceRootPath, getSkinBasePath(SkinName));
            return path;
        }

        internal string GetSkinResourceUrl(string skinName, string path)
        {
            Themes.SkinInfo skin;
            if (Themes.ThemeManager.TryGetSkin(skinName, out skin))
            {
                if (skin.IsResources)
                {
                    string webResourceRootPath = PageInfo.GetAssemblyWebResourceRootPath(skin.GetAssemblyName(), true);
                    return Path.Combine(webResourceRootPath, skin.SkinPath, path);
                }
                else
                {
                    return Path.Combine(WebUtils.AppRootPath, skin.SkinPath, path);
                }
            }

            // A blank skinName falls back to the page's current SkinName before the default skins
            // folder is used.
            string skinPath = getSkinBasePath(!string.IsNullOrWhiteSpace(skinName) ? skinName : this.SkinName);
            return Path.Combine(WebUtils.AppRootPath, skinPath, path);
        }

        /// <summary>
        /// These overloads turn resource paths into URLs through PageInfo and register each URL as
        /// its own key.
        /// </summary>
        public void RegisterScriptResourceInclude(string path)
        {
            RegisterScriptInclude(context.PageInfo.GetScriptResourceUrl(path));
        }

        public void RegisterScriptResourceInclude(string assemblyName, string path)
        {
            RegisterScriptResourceInclude(assemblyName, path, true);
        }

        public void RegisterScriptResourceInclude(string assemblyName, string path, bool useVersionTag)
        {
            RegisterScriptInclude(context.PageInfo.GetAssemblyScriptResourceUrl(assemblyName, path, useVersionTag));
        }

        /// <summary>
        /// Outside a web context the path is appended to the script resource root, which is empty
        /// there, so the relative path is used as is.
        /// </summary>
        internal void RegisterGalbeniaScriptResourceInclude(string path)
        {
            if (context.IsWeb)
            {
                RegisterScriptResourceInclude("Galbenia.Web", path, true);

            }
            else
            {
                RegisterScriptInclude(GalbeniaScriptResourceRootPath + path);
            }
        }

        /// <summary>
        /// Style and script blocks are appended in call order and never de-duplicated.
        /// </summary>
        internal void AddStyleBlock(string style)
        {

            if (styleBlocks == null)
            {
                styleBlocks = new List<string>();
            }
            styleBlocks.Add(style);
        }

        internal void AddScriptBlock(string script)
        {

            if (scriptBlocks == null)
            {
                scriptBlocks = new List<string>();
            }
            scriptBlocks.Add(script);
        }

        public void AddInitScript(string script)
        {
            initScripts.Add(script);
        }

        /// <summary>
        /// The first call appends to null, which C# string concatenation treats as empty. Before
        /// any part registers, the field therefore stays null, and render paths test for that.
        /// </summary>
        internal void AddPagePartInitScript(string script)
        {
            pagePartInitScripts += script;
        }

        void AddPagePart(string id)
        {
            if (pagePartIDs == null)
            {
                pagePartIDs = new List<string>();
            }

            pagePartIDs.Add(id);
        }

        #region Properties

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public string SubTitle { get; set; }

        public string Icon
        {
            get { return icon; }
            set { icon = value; }
        }

        internal CssStyleCollection Style
        {
            get { return style; }
        }
        public string Margin
        {
            get { return style.Margin; }
            set { style.Margin = value; }
        }
        public string CssStyle
        {
            get { return style.AdditionalValue; }
            set { style.AdditionalValue = value; }
        }


        /// <summary>
        /// The setters also raise the set* flags, so assigning even the default value makes the
        /// init script emit it.
        /// </summary>
        public bool FullWindow
        {
            get { return fullWindow; }
            set
            {
                setFull = true;
                fullWindow = value;
            }
        }

        public bool AllowResize
        {
            get { return allowResize; }
            set
            {
                setResize = true;
                allowResize = value;
            }
        }

        //用于解决在IE6下的resize bug
        public int MinWidth
        {
            get { return minWidth; }
            set { minWidth = value; }
        }

        //用于解决在IE6下的resize bug
        public int MinHeight
        {
            get { return minHeight; }
            set { minHeight = value; }
        }

        public string CssClass
        {
            get { return cssClass; }
            set { cssClass = value; }
        }

        public bool BindAll
        {
            get { return bindAll; }
            set { bindAll = value; }
        }

        /// <summary>
        /// A DataTable is reduced to an object built from its first row, and a DataRow is converted
        /// the same way; other values are stored as given.
        /// </summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                if (value is DataTable)
                {
                    dataSource = DbHelper.DataTableFirstRowToObject((DataTable)value);
                }
                else if (value is DataRow)
                {
                    dataSource = DbHelper.DataRowToObject((DataRow)value);
                }
                else
                {
                    dataSource = value;
                }
            }
        }

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public string ActionType
        {
            get { return actionType; }
            set { actionType = value; }
        }

        public string OnLoaded
        {
            get { return onLoaded; }
            set { onLoaded = value; }
        }

        public string OnResize
        {
            get { return onResize; }
            set { onResize = value; }
        }

        public string OnClose
        {
            get { return onClose; }
            set { onClose = value; }
        }

        public string OnActive
        {
            get { return onActive; }
            set { onActive = value; }
        }

        public string OnDeactive
        {
            get { return onDeactive; }
            set { onDeactive = value; }
        }

        public string CloseButton
        {
            get { return closeButton; }
            set { closeButton = value; }
        }

        public string OnChange
        {
            get { return onChange; }
            set { onChange = value; }
        }

        public HAlign HAlign
        {
            get { return hAlign; }
            set { hAlign = value; }
        }

        public VAlign VAlign
        {
            get { return vAlign; }
            set { vAlign = value; }
        }

        public string ActiveControl
        {
            get { return activeControl; }
            set { activeControl = value; }
        }

        internal NameValueCollection Metas
        {
            get
            {
                if (metas == null)
                {
                    metas = new NameValueCollection();
                }
                return metas;
            }
        }

        public JavaScriptSerializer Serializer
        {
            get
            {
                if (serializer == null)
                {
                    serializer = JavaScriptSerializer.CreateInstance();
                }
                return serializer;
            }
        }


        #endregion

        /// <summary>
        /// Computed once, from a hash of the controller name plus the context postfix, so the same
        /// controller with different postfixes gets different page IDs. Outside a web context the
        /// ID is "test".
        /// </summary>
        public string ID
        {
            get
            {
                if (id == null)
                {
                    string postfix = Context.GetPostfix();
                    id = GetPageID(context.PageInfo.GspxControllerName + postfix);
                }
                return id;
            }
        }

        //configId暂定为客户端使用
        public string ConfigID { get; set; }

        /// <summary>
        /// Built on first read as InternalID + "_" + ConfigID; for example "h1" and "7" give
        /// "h1_7". A ConfigID assigned after the first read does not change it.
        /// </summary>
        internal string ConfigGUID
        {
            get
            {
                if (configGUID != null)
                {
                    return configGUID;
                }

                configGUID = string.Format("{0}_{1}", this.InternalID, this.ConfigID);
                return configGUID;
            }
        }

        /// <summary>
        /// 容器在全Web站点内唯一，可用于跨页使用的Key
        /// </summary>
        internal string InternalID
        {
            // A configured creator is asked first, through the controller's InitConfigId when a
            // controller exists, or through GenerateID otherwise. A null or empty result falls
            // back to the hash of the controller name alone, without the postfix used by ID. The
            // result is cached for this instance.
            get
            {
                if (internalId != null)
                {
                    return internalId;
                }
                if (Settings.IConfigIdCreator != null)
                {
                    var controller = Context.PageInfo.Controller;
                    ConfigIdCreatorEntity entity = new ConfigIdCreatorEntity();
                    entity.ControlerName = Context.PageInfo.GspxControllerName;
                    entity.PageParams = Context.GetPostfix();
                    if (controller != null)
                    {
                        entity.Controller = controller;
                        internalId = controller.InitConfigId(entity);
                    }
                    else
                    {
                        internalId = Settings.IConfigIdCreator.GenerateID(entity);
                    }
                }

                if (string.IsNullOrEmpty(internalId))
                {
                    internalId = GetPageID(context.PageInfo.GspxControllerName);
                }
                return internalId;
            }
        }

        /// <summary>
        /// Outside a web context every page ID is the fixed string "test", so ID and InternalID
        /// coincide there.
        /// </summary>
        string GetPageID(string str)
        {
            if (!context.IsWeb)
            {
                return "test";
            }

            return StringUtils.GetHashCode(str);
        }

        internal Dictionary<string, Type> ValidationTypes
        {
            get { return validationTypes; }
        }

        #region 结构调整专用

        /// <summary>
        /// Validates the ID and rejects duplicates on this page. The message names the existing
        /// control's source location when it has one, otherwise its type name.
        /// </summary>
        protected internal void AddControl(string id, ScriptControl control)
        {
            ValidateID(id);
            ScriptControl exists = (ScriptControl)controls[id];
            if (exists != null)
            {
                throw new ScriptException(string.Format("ID“{0}”已经被“{1}”使用", id, exists.Location != null ? exists.Location.ElementInfo : exists.GetType().Name));
            }
            controls[id] = control;
        }

        /// <summary>
        /// A null or empty ID throws ArgumentNullException. Otherwise each character is checked,
        /// with a stricter rule for the first: "1abc" fails on '1', and "a-b" fails on '-'.
        /// </summary>
        static void ValidateID(string id)
        {
            if (String.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("id");
            }

            for (int i = 0; i < id.Length; ++i)
            {
                char ch = id[i];
                if (!(i == 0 ? IsValidIDFirstChar(ch) : IsValidIDChar(ch)))
                {
                    throw new ScriptException(string.Format("ID“{0}”中不能包含字符“{1}”", id, ch));
                }
            }
        }

        /// <summary>
        /// Allows ASCII letters, underscore, and CJK ideographs from U+554A to U+5EA7. Digits are
        /// allowed only after the first character.
        /// </summary>
        static bool IsValidIDFirstChar(char ch)
        {
            return ('a' <= ch && ch <= 'z' || ch == '_' || ('A' <= ch && ch <= 'Z')
                || ('\u554A' <= ch && ch <= '\u5EA7'));
        }

        static bool IsValidIDChar(char ch)
        {
            return IsValidIDFirstChar(ch) || ('0' <= ch && ch <= '9');
        }

        #endregion
        /// <summary>
        /// The application's system UI folder: AppRootPath followed by "_Sys/UI/".
        /// </summary>
        public static string SysUIRootPath
        {
            get
            {
                return WebUtils.AppRootPath + @"_Sys/UI/";
            }
        }
    }
}
