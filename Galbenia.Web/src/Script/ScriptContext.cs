/*
 * Holds the variables, tag libraries, validation rules and request data for one script run, and
 * links to a parent context to form a chain. Reads of variables and tag libraries fall back along
 * the parent chain. Writes stay local unless IsExport sends them to the parent, and tag library
 * registrations are pushed up the chain when IsExportLibraries is set. Setting HttpContext copies
 * the request, response, session and application into fields and publishes script-facing wrappers
 * and client size values as variables. RunScript resolves a URL against CurrentUrl, then parses,
 * compiles and runs the script with this context.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using Galbenia.Expressions;
using Galbenia.Web.Common;
using Galbenia.Web.HttpExtensions;
using Galbenia.Web.Script.Internal;
using Galbenia.Web.Validation;
using Galbenia.Web.Validation.Validators;

namespace Galbenia.Web.Script
{
    /// <summary>
    /// <see cref="ScriptContext"/> 保存脚本上下文。每个被编译和运行的脚本都有一个上下文对象，
    /// 这个对象会被传递给脚本数中的每个元素。 <see cref="ScriptContext"/> 还维护一个层次型的
    /// 数据结构，这个结构类似于数据库中的范围（scope）。
    /// </summary>
    /// <remarks>
    /// <para>
    /// 当一个新的脚本或片断被载入后，一个子上下文会被创建，每个子上下文都会维护自己的一个变量集。
    /// 例如，当一个新的片断被编译和响应是，会创建一个新的子上下文。 在某些情况下，元素会导出它自己
    /// 的一些专属于该上下文的向外部导出的变量。 这个机制以前用于 <see cref="PageOffsetTag"/> 。 而现在由于分页扩展
    /// 控件的引入已经不需要继续使用了。
    /// </para>
    /// <para>
    /// 当创建子上下文后， <see cref="IsInherit"/> 属性可以控制怎样设置子上下文的变量值。
    /// 上下文对象有两种类型的变量，对象范围内和子对象范围内。 如果该属性设置为 <c>false</c> ，则
    /// 一个子上下文中只维持对象范围内的变量。从父上下文中无法访问。
    /// <see cref="IsInherit"/> 属性默认为 <c>true</c> 。
    /// </para>
    /// <para>
    /// 当创建子上下文后 <see cref="IsExport"/> 属性可以控制怎样设置子上下文的变量值。
    /// 如果该属性设置为 <c>true</c> 那么对于子上下文的改变将输出到父上下文。这个功能也用来
    /// 实现导出变量的。 <see cref="IsExport"/> 属性默认为 <c>false</c> 。
    /// </para>
    /// <para>
    /// 请注意如果 <see cref="IsInherit"/> 是 <c>false</c> ，那么 <see cref="IsExport"/> 属性设置为
    /// <c>true</c> 也将无效。
    /// </para>
    /// </remarks>
    public class ScriptContext
    {
        private PageInfo pageInfo = new PageInfo();
        private HttpContext httpContext;
        private bool isAsyncRequest;
        private HttpRequest request;
        private HttpResponse response;
        private HttpSessionState session;
        private HttpApplicationState application;
        /// <summary>
        /// The local variable table always starts with Context pointing at this object; a key whose
        /// stored value is null still counts as set.
        /// </summary>
        private Hashtable variables = new Hashtable();
        private BrowserHelper browser;
        private PageStage pageStage;
        private IDictionary<string, object> requestParams;
        private string updatingControlId;

        /// <summary>
        /// The default value of IsInherit property
        /// </summary>
        private const bool DefaultIsInherit = true;

        /// <summary>
        /// The default value of IsExport property
        /// </summary>
        private const bool DefaultIsExport = false;
        /// <summary>
        /// IsInherit defaults to true and IsExport to false, while exporting tag libraries to the
        /// parent is on by default.
        /// </summary>
        private bool isIherit = DefaultIsInherit;
        private bool isExportLibraries = true;
        private ScriptContext parent;
        private bool isExport = DefaultIsExport;
        /// <summary>
        /// Maps a namespace URI either to a TagLibrary instance or to an "assembly/class" string,
        /// which GetTagLibrary turns into an instance on first use.
        /// </summary>
        private Hashtable taglibs = new Hashtable();
        /// <summary>
        /// Keyed by data field, with the empty key used for the whole-entity rule; Dictionary.Add
        /// throws on a second entry with the same key.
        /// </summary>
        private Dictionary<string, object> validationRules = new Dictionary<string, object>();
        private ITag rootTag;
        private Url rootUrl;
        private Url currentUrl;
        private ValidationRule rootValidationRule;
        private bool serverResolve;

        public ScriptContext()
        {
            currentUrl = rootUrl;
            variables.Add("Context", this);
        }

        /// <summary>
        /// A child starts with its own fresh variables (only Context) and copies the parent's URLs
        /// and root tag; parent variables stay reachable through the indexer rather than being
        /// copied. The parent is assigned to the field directly, so the tag-library push done by
        /// the Parent setter does not run here.
        /// </summary>
        public ScriptContext(ScriptContext parent)
            : this()
        {
            this.parent = parent;
            // HttpContext is copied before RootTag; its setter reads Request and Session from the
            // parent's context, so it is copied only from a web context.
            RootUrl = parent.rootUrl;
            CurrentUrl = parent.CurrentUrl;
            if (parent.IsWeb)
                HttpContext = parent.HttpContext;
            RootTag = parent.RootTag;
        }

        #region Properties

        public HttpContext HttpContext
        {
            get { return httpContext; }
            // Needs a non-null context, since its Request and Response are read at once. Each
            // variable is set through the indexer, so with IsExport on they land in the parent
            // instead of here.
            set
            {
                // initialize web related variables
                httpContext = value;
                request = value.Request;
                isAsyncRequest = request.GetIsAsyncRequest();
                response = value.Response;
                session = value.Session;
                application = value.Application;
                pageInfo.Init(value);
                
                this["Request"] = new ContextRequest(request);
                this["Session"] = new ContextSession(session);
                this["Application"] = new ContextApplication(application);
                this["Server"] = new ContextServer();

                if (!string.IsNullOrEmpty(Settings.ClientWidthContextName))
                {
                    // Starts from the size stored in session under the configured name, or 984
                    // when none is stored. It then prefers a valid client header value and raises
                    // the result to the configured minimum. For example, a header of 1280 gives
                    // 1280, while no header and no session value give the larger of 984 and the
                    // minimum.
                    int width = Session[Settings.ClientWidthContextName] == null ? 984 : Convert.ToInt32(Session[Settings.ClientWidthContextName]);
                    width = GetClientWidth(width);
                    width = width > Settings.MinClientWidth ? width : Settings.MinClientWidth;
                    this[Settings.ClientWidthContextName] = width;
                }

                if (!string.IsNullOrEmpty(Settings.ClientHeightContextName))
                {
                    // Same steps as for width, with 555 as the fallback height.
                    int height = Session[Settings.ClientHeightContextName] == null ? 555 : Convert.ToInt32(Session[Settings.ClientHeightContextName]);
                    height = GetClientHeight(height);
                    height = height > Settings.MinClientHeight ? height : Settings.MinClientHeight;
                    this[Settings.ClientHeightContextName] = height;
                }

                // 获得真正的客户端窗口的大小
                this["WindowWidth"] = GetGalbeniaClientSize("WindowWidth=");
                // These two window values get no default or minimum, so they are 0 when the header
                // entry is missing or out of range.
                this["WindowHeight"] = GetGalbeniaClientSize("WindowHeight=");
            }
        }

        internal IHashObject ContextData
        {
            get
            {
                // Builds a fresh copy of the local variables only, leaving out Context and the
                // four web wrappers; parent variables are not included.
                IHashObject context = new HashObject();
                foreach (DictionaryEntry entry in variables)
                {
                    string name = (string)entry.Key;
                    if (name != "Context" && name != "Request" && name != "Session" && name != "Application" && name != "Server")
                    {
                        context[name] = entry.Value;
                    }
                }
                return context;
            }
        }

        public bool IsDebuggingEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// 获取或设置页面阶段。
        /// </summary>
        public PageStage PageStage
        {
            get { return pageStage; }
        }

        /// <summary>
        /// 指示此次请求是否是完整的请求, 只有完整的请求，页面才会运行js
        /// </summary>
        public bool IsFullRequest
        {
            get
            {
                // Both a full request and running a page part count as full.
                return pageStage == PageStage.FullRequest || pageStage == PageStage.RunPagePart;
            }
        }

        /// <summary>
        /// 获取浏览器信息。
        /// </summary>
        public BrowserHelper Browser
        {
            get
            {
                // Created once on first use and reused for the rest of this context's life.
                if (browser == null)
                {
                    browser = new BrowserHelper(request);
                }
                return browser;
            }
        }

        /// <summary>
        /// 指示当前更新的控件是否是指定的控件。
        /// </summary>
        /// <param name="controlId">控件编号。</param>
        public bool IsUpdatingControl(string controlId)
        {
            // True only in the UpdateControl stage and only when the id given to InitPageStage
            // matches exactly.
            return pageStage == PageStage.UpdateControl && updatingControlId == controlId;
        }

        /// <summary>
        /// 初始化页面阶段。该方法由脚本运行器初始化。
        /// </summary>
        internal void InitPageStage(PageStage pageStage)
        {
            this.pageStage = pageStage;
        }

        /// <summary>
        /// 初始化页面阶段。该方法由脚本运行器初始化。
        /// </summary>
        internal void InitPageStage(PageStage pageStage, string updatingControlId)
        {
            InitPageStage(pageStage);
            this.updatingControlId = updatingControlId;
        }

        internal IDictionary<string, object> RequestParams
        {
            get
            {
                // A child without its own parameters returns the nearest ancestor's; setting null
                // here restores that fallback.
                if (requestParams == null && parent != null)
                {
                    return parent.RequestParams;
                }
                return requestParams;
            }
            set
            {
                requestParams = value;
            }
        }

        /// <summary>
        /// Gets the page info.
        /// </summary>
        public PageInfo PageInfo
        {
            get { return pageInfo; }
        }

        public HttpRequest Request
        {
            get { return request; }
        }

        public HttpSessionState Session
        {
            get { return session; }
        }

        public HttpApplicationState Application
        {
            get { return application; }
        }

        public bool IsWeb
        {
            get { return httpContext != null; }
        }

        public bool IsAsyncRequest
        {
            get { return isAsyncRequest; }
        }

        internal bool ServerResolve
        {
            // Always true for non-async requests; for async ones it follows the flag set through
            // the setter, which starts false.
            get { return !IsAsyncRequest || serverResolve; }
            set { serverResolve = value; }
        }

        /// <summary>
        /// 获取当前浏览器窗口的宽度。
        /// </summary>
        public int GetClientWidth(int defaultWidth)
        {
            // A value of 0 or below means no usable header value, so the given default is
            // returned.
            int width = GetGalbeniaClientWidth();
            if (width <= 0)
            {
                return defaultWidth;
            }
            return width;
        }

        /// <summary>
        /// 获取当前浏览器窗口的高度。
        /// </summary>
        public int GetClientHeight(int defaultHeight)
        {
            int height = GetGalbeniaClientHeight();
            if (height <= 0)
            {
                return defaultHeight;
            }
            return height;
        }

        /// <summary>
        /// 获取框架中设置的客户端宽度。
        /// </summary>
        internal int GetGalbeniaClientWidth()
        {
            return GetGalbeniaClientSize("ClientWidth=");
        }

        /// <summary>
        /// 获取框架中设置的客户端高度。
        /// </summary>
        private int GetGalbeniaClientHeight()
        {
            return GetGalbeniaClientSize("ClientHeight=");
        }

        /// <summary>
        /// 获取客户端的大小。
        /// </summary>
        private int GetGalbeniaClientSize(string name)
        {
            // Scans the framework header values from last to first, so the latest matching entry
            // wins. The text after the name prefix must parse as an integer strictly between 100
            // and 10240. For example, "ClientWidth=1280" gives 1280, while "ClientWidth=80" stops
            // the scan and gives 0 without looking at earlier entries.
            string[] galbeniaHeaderValues = request.GetGalbeniaRequestHeaderValues();
            if (galbeniaHeaderValues != null)
            {
                for (int i = galbeniaHeaderValues.Length - 1; i >= 0; i--)
                {
                    string galbeniaHeaderValue = galbeniaHeaderValues[i].Trim();
                    if (galbeniaHeaderValue.StartsWith(name))
                    {
                        int width;
                        if (!int.TryParse(galbeniaHeaderValue.Substring(name.Length), out width)
                            || width <= 100 || width >= 10240)
                        {
                            break;
                        }
                        return width;
                    }
                }
            }
            // 0 means no header, no entry with this prefix, or an unusable value.
            return 0;
        }

        public HttpResponse Response
        {
            get { return response; }
        }

        /// <summary>
        /// 获取脚本上下文的父脚本上下文。
        /// </summary>
        public ScriptContext Parent
        {
            get { return parent; }
            // Assigning a parent re-registers every local tag library with it when
            // IsExportLibraries is on; the old parent keeps what it was given before.
            set
            {
                parent = value;
                // update the libraries in the parent to use
                // the same as this context
                if (IsExportLibraries)
                {
                    if (parent != null)
                    {
                        foreach (DictionaryEntry entry in taglibs)
                        {
                            string namespaceURI = (string)entry.Key;
                            object lib = entry.Value;
                            // Entries keep their form: an instance is passed as an instance, and
                            // an unresolved "assembly/class" string as a string.
                            if (lib is TagLibrary)
                            {
                                parent.RegisterTagLibrary(namespaceURI, (TagLibrary)lib);
                            }
                            else
                            {
                                parent.RegisterTagLibrary(namespaceURI, (string)lib);
                            }
                        }
                    }
                }
            }
        }

        public bool IsExport
        {
            get { return isExport; }
            set { isExport = value; }
        }

        public bool IsInherit
        {
            get { return isIherit; }
            set { isIherit = value; }
        }

        internal Hashtable Variables
        {
            get { return variables; }
        }

        public bool IsExportLibraries
        {
            get { return isExportLibraries; }
            set { isExportLibraries = value; }
        }

        #endregion

        #region Variables

        public bool VariableExists(string name)
        {
            bool exists = variables.ContainsKey(name);
            // Checks this context first, then each ancestor, as long as every context on the way
            // has IsInherit set.
            if (!exists && IsInherit)
            {
                ScriptContext parent = Parent;
                if (parent != null)
                {
                    exists = parent.VariableExists(name);
                }
            }
            return exists;
        }

        /// <summary>
        /// 返回或设置上下文变量的值。
        /// </summary>
        /// <param name="name">变量的名字。</param>
        public object this[string name]
        {
            get
            {
                object answer = variables[name];
                // The ContainsKey check lets a key explicitly set to null stop the lookup here
                // instead of falling back to the parent.
                if (answer != null || variables.ContainsKey(name))
                {
                    return answer;
                }
                if (answer == null && IsInherit)
                {
                    ScriptContext parent = Parent;
                    if (parent != null)
                    {
                        answer = parent[name];
                    }
                }
                return answer;
            }

            set
            {
                // do we export variable changes to the parent
                if (IsExport && Parent != null)
                {
                    // The value is written only in the parent, which applies its own IsExport in
                    // turn; a chain of exporting contexts passes it up to the first context that
                    // does not export or has no parent.
                    Parent[name] = value;
                }
                else
                {
                    variables[name] = value;
                }
            }
        }

        /// <summary>
        /// 返回或设置运行脚本时提交的参数
        /// </summary>
        public object RunParams
        {
            // Stored as an ordinary variable under __RunParams, so it follows the same inheritance
            // and export rules as any other variable.
            get { return this["__RunParams"]; }
            set { this["__RunParams"] = value; }
        }

        public void RemoveVariable(string name)
        {
            // Removes only from this context; a variable of the same name in an ancestor becomes
            // visible again through the indexer.
            variables.Remove(name);
        }

        /// <summary>
        /// Clears the variables from this expression context
        /// </summary>
        protected void ClearVariables()
        {
            variables.Clear();
        }

        internal ITag RootTag
        {
            get { return rootTag; }
            set { rootTag = value; }
        }

        public Url RootUrl
        {
            get { return rootUrl; }
            set { rootUrl = value; }
        }

        public Url CurrentUrl
        {
            get { return currentUrl; }
            set { currentUrl = value; }
        }

        #endregion

        #region 标签库

        public TagLibrary GetTagLibrary(string namespaceURI)
        {
            // Looks first in the static registry, then in this context, then up the parent chain.
            // An ancestor's call already returns a resolved instance, so only a local entry can
            // still be a string here.
            object tag = TagLibrary.GetStatic(namespaceURI);
            if (tag == null)
            {
                tag = taglibs[namespaceURI];
            }
            if (tag == null && parent != null)
            {
                tag = parent.GetTagLibrary(namespaceURI);
            }

            if (tag is TagLibrary)
            {
                return (TagLibrary)tag;
            }
            if (tag is string)
            {
                string assemblyName = (string)tag;
                // The string is split on '/' into an assembly name and a class name, e.g.
                // "Asm/Ns.Lib"; without a '/' there is no class name and null is returned. Parts
                // after the second are ignored.
                string[] names = assemblyName.Split(new char[] { '/' });
                string assembly = null, className = null;
                int i = 0;
                if (i < names.Length)
                {
                    assembly = names[i];
                }
                if (++i < names.Length)
                {
                    className = names[i];
                }

                Type type = null;
                if (assembly != null && className != null)
                {
                    try
                    {
                        // Passing true makes GetType throw when the class is missing, so that case
                        // is reported through the ScriptException below, just like load failures.
                        type = System.Reflection.Assembly.Load(assembly).GetType(className, true);
                    }
                    catch (Exception e)
                    {
                        throw new ScriptException("无法加载标签库 " + assemblyName, e);
                    }
                }
                if (type != null)
                {
                    object answer = Activator.CreateInstance(type);
                    if (answer is TagLibrary)
                    {
                        // The created instance replaces the string in this context's table, so
                        // later lookups skip reflection.
                        taglibs[namespaceURI] = answer;
                        return (TagLibrary)answer;
                    }
                    throw new ScriptException("The tag library object mapped to: " + namespaceURI + " is not a TagLibrary. Object = " + answer);
                }
            }
            return null;
        }

        public void RegisterTag(string namespaceURI, string name, Type type)
        {
            GetLocalTagLibrary(namespaceURI).RegisterTag(name, type);
        }

        public void RegisterTag(string namespaceURI, Type type)
        {
            GetLocalTagLibrary(namespaceURI).RegisterTag(type);
        }

        private TagLibrary GetLocalTagLibrary(string namespaceURI)
        {
            // Reuses any library reachable from this context, including a static one or an
            // ancestor's; only when none is found is an empty one created and registered here.
            TagLibrary lib = GetTagLibrary(namespaceURI);
            if (lib == null)
            {
                lib = new LocalTagLibrary();
                RegisterTagLibrary(namespaceURI, lib);
            }
            return lib;
        }

        public void RegisterTagLibrary(string namespaceURI, TagLibrary taglib)
        {
            // Overwrites any earlier entry for the URI, then repeats the registration in each
            // ancestor for as long as contexts up the chain keep IsExportLibraries on.
            taglibs[namespaceURI] = taglib;
            if (IsExportLibraries && parent != null)
            {
                parent.RegisterTagLibrary(namespaceURI, taglib);
            }
        }

        public void RegisterTagLibrary(string namespaceURI, string className)
        {
            taglibs[namespaceURI] = className;
            if (IsExportLibraries && parent != null)
            {
                parent.RegisterTagLibrary(namespaceURI, className);
            }
        }

        /// <summary>
        /// 指示一个给定的命名空间是否已经被注册。
        /// </summary>
        /// <param name="namespaceURI">命名空间名字。</param>
        public bool IsTagLibraryRegistered(string namespaceURI)
        {
            // Only looks for a registration; a string entry counts as registered even if its
            // assembly or class cannot be loaded.
            if (TagLibrary.IsRegistered(namespaceURI))
            {
                return true;
            }
            if (taglibs.ContainsKey(namespaceURI))
            {
                return true;
            }
            return parent != null && parent.IsTagLibraryRegistered(namespaceURI);
        }

        private class LocalTagLibrary : TagLibrary
        {
        }

        #endregion

        #region 脚本编译和执行

        /// <summary>
        /// 编译并运行一个新的脚本。
        /// </summary>
        /// <param name="url">脚本（可以是一个片断）的地址。这个地址可以是绝对或相对地址，如果是相对地址是相对与当前上下文对象的。</param>
        public void RunScript(string url)
        {
            // Uses a writer created here rather than one supplied by the caller.
            HtmlTextWriter writer = new HtmlTextWriter(null, false);
            RunScript(url, writer);
        }

        /// <summary>
        /// 编译并运行一个新的脚本。
        /// </summary>
        /// <param name="url">脚本（可以是一个片断）的地址。这个地址可以是绝对或相对地址，如果是相对地址是相对与当前上下文对象的。</param>
        /// <param name="writer">脚本中输出流。</param>
        public void RunScript(string url, HtmlTextWriter writer)
        {
            // Relative URLs resolve against CurrentUrl, which must be set before this call.
            Url newUrl = currentUrl.Combine(url);
            IScript script = CompileScript(newUrl);
            script.Run(this, writer);
        }


        /// <summary>
        /// 编译一个新的脚本。
        /// </summary>
        /// <param name="url">脚本的地址。这个地址可以是绝对或相对地址，如果是相对地址是相对与当前上下文对象的。</param>
        public IScript CompileScript(Url url)
        {
            // Each call parses and compiles anew; nothing here caches the compiled script.
            Parser p = new Parser(); // 创建解析器
            p.Context = this;// 通过属性设置
            return p.Parse(url).Compile();
        }

        #endregion

        #region 验证

        internal Dictionary<string, object> ValidationRules
        {
            get { return validationRules; }
        }

        public string ConvertUrl(string url)
        {
            return WebUtils.ConvertUrl(url, pageInfo.RootPath);
        }

        /// <summary>
        /// 添加验证规则。
        /// </summary>
        /// <param name="type">实体类型。</param>
        public void AddValidationType(Type type)
        {
            // Uses the empty key, so only one of this method, AddValidationRule(rule) and
            // SetValidation can register it in one context; a second registration under that key
            // throws.
            AddValidationType(string.Empty, type);
        }

        public void AddValidationType(string dataField, Type type)
        {
            if (null == type)
            {
                throw new ArgumentNullException("type");
            }
            validationRules.Add(dataField, type);
        }

        /// <summary>
        /// 添加验证规则。
        /// </summary>
        /// <param name="rule">验证规则。</param>
        public void AddValidationRule(ValidationRule rule)
        {
            AddValidationRule(string.Empty, rule);
        }

        /// <summary>
        /// 设置验证。
        /// </summary>
        /// <param name="dataField">字段名称。</param>
        /// <param name="attribute">验证。</param>
        public ValidationRule SetValidation(string dataField, ValidatorAttribute attribute)
        {
            // The root rule is created and registered under the empty key on first use, and each
            // later call adds a child to it; for data fields Name and Age, the same root holds
            // both children.
            if (rootValidationRule == null)
            {
                rootValidationRule = new ValidationRule();
                AddValidationRule(rootValidationRule);
            }
            return rootValidationRule.AddChild(dataField, attribute);
        }

        public void AddValidationRule(string dataField, ValidationRule rule)
        {
            if (rule == null)
            {
                throw new ArgumentNullException("rule");
            }
            // Add throws ArgumentException when a rule or type is already registered under this
            // data field.
            validationRules.Add(dataField, rule);
        }

        #endregion

        #region _Postfix

        private string _postfix = null;

        /// <summary>
        /// 作用：获得表示请求参数的字符串，因为在页面中要使用，所以是请求后面部分，以?开头
        /// </summary>
        public string GetPostfix()
        {
            // The result is cached only once it is non-empty; an empty result is rebuilt on every
            // call.
            if (!string.IsNullOrEmpty(_postfix))
            {
                return _postfix;
            }
            if (Request == null)
            {
                return null;
            }
            // 异步请求的URL可能被cookie破坏了,大多数情况下没有URL参数
            IDictionary<string, object> requestParams = RequestParams;
            // Parameters set on this context or an ancestor take priority over the raw request.
            if (requestParams != null)
            {
                _postfix = InternalUtils.DictionaryToQueryString(requestParams);
            }
            else
            {
                // Query and form strings are joined with '&' between them.
                _postfix = Request.QueryString.ToString() + (Request.QueryString.Count > 0 && Request.Form.Count > 0 ? "&" : "") + Request.Form.ToString();
            }
            if (!string.IsNullOrEmpty(_postfix))
            {
                // For query a=1 and form b=2 the result is ?a=1&b=2; with neither, an empty string
                // is returned without the ?.
                _postfix = "?" + _postfix;
            }
            return _postfix;
        }

        #endregion 
    }

    /// <summary>
    /// 脚本中访问 Session 变量。
    /// </summary>
    internal class ContextSession : IPropertyGetter
    {
        private HttpSessionState session;

        public ContextSession(HttpSessionState session)
        {
            this.session = session;
        }

        object IPropertyGetter.GetValue(string name)
        {
            // A missing or null session value throws a ScriptException naming the variable instead
            // of returning null.
            object value = session[name];
            if (value == null)
            {
                throw new ScriptException("Session 没有初始化 " + name + " 变量");
            }
            return value;
        }
    }

    /// <summary>
    /// 脚本中访问 Application 变量。
    /// </summary>
    internal class ContextApplication : IPropertyGetter
    {
        private HttpApplicationState application;

        public ContextApplication(HttpApplicationState application)
        {
            this.application = application;
        }

        object IPropertyGetter.GetValue(string name)
        {
            // Same rule as for session: a null value throws.
            object value = application[name];
            if (value == null)
            {
                throw new ScriptException("Application 没有初始化 " + name + " 变量");
            }
            return value;
        }
    }

    /// <summary>
    /// 脚本中访问请求参数。
    /// </summary>
    internal class ContextRequest : IPropertyGetter
    {
        private HttpRequest request;

        public ContextRequest(HttpRequest request)
        {
            this.request = request;
        }

        object IPropertyGetter.GetValue(string name)
        {
            // Looks in the combined request Params collection and turns a missing value into an
            // empty string, so scripts never get null here.
            return request.Params[name] ?? string.Empty;
        }
    }

    /// <summary>
    /// 脚本中访问服务器信息。
    /// </summary>
    internal class ContextServer : IPropertyGetter
    {
        object IPropertyGetter.GetValue(string name)
        {
            if (name == "VirPath")
            {
                string path = WebUtils.AppRootPath;
                // Drops the last character of the application root path, such as a trailing slash;
                // any other name throws NotImplementedException.
                return path.Substring(0, path.Length - 1);
            }
            throw new NotImplementedException("不支持属性 " + name);
        }
    }
}
