/*
 * Serves page requests by finding a controller type for the requested page, creating and
 * initializing it, and then rendering the page's parsed script into a buffered response.
 * DoProcessRequest drives the flow. InvokeController runs the login check, page parameters, the
 * optional handler monitor and controller initialization, and returns false when a redirect, an
 * error or an early end has already settled the response. Otherwise the output comes either from
 * the GSPX resolve cache or from a script that CompileScript caches per controller name, and
 * DoResponseWrite sends it, gzip-compressed when enabled and accepted. Controller types and
 * compiled scripts live in static tables shared by all requests.
 */
namespace Galbenia.Web.Script
{
    using Galbenia.Exceptions;
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Common;
    using Galbenia.Web.Configuration;
    using Galbenia.Web.Exceptions;
    using Galbenia.Web.Handlers;
    using Galbenia.Web.Script.Internal;
    using Galbenia.Web.Script.Services;
    using Galbenia.Web.Script.UI;
    using Galbenia.Web.UI;
    using Galbenia.Web.Utils;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Diagnostics;
    using System.IO;
    using System.IO.Compression;
    using System.Text;
    using System.Threading;
    using System.Web;
    using System.Web.Configuration;
    using System.Web.SessionState;
    using System.Xml;

    /// <summary>
    /// IRequiresSessionState makes the session available to controllers and to the session-clearing
    /// error paths; the handler keeps no per-request instance state, which matters because
    /// IsReusable returns true.
    /// </summary>
    public class ScriptHandler : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// Maps a controller name to its resolved Type, including null when the lookup found
        /// nothing, so a missing controller is not searched for again; Hashtable.Synchronized
        /// serializes concurrent access.
        /// </summary>
        private static readonly Hashtable controllerTypeCache;
        /// <summary>
        /// Maps a controller name to its compiled IScript; CompileScript reads it without a lock
        /// and writes it only while holding scriptCacheLock.
        /// </summary>
        private static readonly Hashtable scriptCache;
        private static readonly object scriptCacheLock;



        /// <summary>
        /// Runs once per AppDomain before the first request reaches the handler, so Platform.Init
        /// completes before any controller lookup.
        /// </summary>
        static ScriptHandler()
        {
            controllerTypeCache = Hashtable.Synchronized(new Hashtable());
            scriptCache = new Hashtable();
            scriptCacheLock = new object();
            Platform.Init();
        }
        #region Response

        void IHttpHandler.ProcessRequest(HttpContext context)
        {
            this.DoProcessRequest(context);
        }

        /// <summary>
        /// Each read creates a fresh ScriptContext, and DoProcessRequest reads it once per request;
        /// a subclass can override this to supply a derived context.
        /// </summary>
        protected virtual ScriptContext ScriptContext
        {
            get { return new ScriptContext(); }
        }

        /// <summary>
        /// The order matters: request validation, clearing the response, call-context setup and SQL
        /// debug flags all happen before the controller runs, and headers are set only once the
        /// controller lets rendering go ahead.
        /// </summary>
        private void DoProcessRequest(HttpContext context)
        {
            PagesSection pagesSection =
                (PagesSection)ConfigurationManager.GetSection("system.web/pages");

            // Validation runs when the pages section is missing or has ValidateRequest on; only an
            // explicit false skips it.
            if ((pagesSection == null) || (pagesSection.ValidateRequest))
            {
                context.Request.ValidateInput();
            }

            HttpResponse response = context.Response;
            // Discards anything already buffered so that only this handler's output reaches the
            // client.
            response.Clear();

            ScriptContext scriptContext = this.ScriptContext;
            scriptContext.HttpContext = context;

            try
            {
                // 此处进行初始化，是为了让HttpRequest的处理也能带入nameSpace
                ApplicationContext.InitCallContext(context);

                InitSqlDebug(context);

                // A false result means InvokeController has already redirected, written an error,
                // or seen the controller end the request, so nothing else may be written.
                if (!InvokeController(scriptContext, response))
                {
                    return;
                }

                // Content type and cache headers are set only after the controller succeeds, so
                // redirect responses never receive them.
                InitResponse(response, scriptContext);
                // Both rendering branches write into this one builder; 65536 is only its starting
                // capacity, and it grows as needed.
                StringBuilder packagedOutput = new StringBuilder(65536);
                if (Settings.GspxResolveCache)
                {
                    DealGspxBuffer(response, scriptContext, packagedOutput);
                }
                else
                {
                    // Any non-empty DebugHtml query value passes true as the writer's second
                    // argument; a missing or empty value passes false.
                    RunScript(scriptContext, new HtmlTextWriter(packagedOutput, !string.IsNullOrEmpty(context.Request.QueryString["DebugHtml"])));//通过变量控制，调试时判断，返回所需的格式化输出。
                }

                // The whole page is written in one call, which lets DoResponseWrite compress it as
                // a single block.
                DoResponseWrite(context, response, packagedOutput);
            }
            catch (Exception ex)
            {   // 结果中用Html编码呈现
                // Every handled exception produces an error body that goes through
                // DoResponseWrite, the same path as a normal page.
                StringBuilder errorMessage = new StringBuilder();
                if (InternalUtils.GetIsMessageException(ex))
                {// 如果是服务器抛出的异常，直接显示到界面上

                    // Message exceptions are shown with allowHTML set to true, so their text goes
                    // into the error markup without HTML encoding.
                    PrepareResponseErrorOutput(scriptContext, ex.Message, errorMessage, true);
                }
                else if (InternalUtils.GetIsSessionException(ex))
                {
                    // The session is cleared before the message is built, so the next request
                    // starts without the stale session values.
                    scriptContext.Session.Clear();
                    PrepareResponseErrorOutput(scriptContext, "会话已失效,产品已升级，请按F5刷新或重新登录后才能继续使用!", errorMessage, false);
                }
                else if (!(ex is ThreadAbortException))
                {
                    // 请求中抛出的其他异常全部截获，输出给用户显示，而不是全局的10000页面
                    PrepareResponseErrorOutput(scriptContext, WebUtils.IsLocal ? ex.Message + "\r\n" + ex.StackTrace : ex.Message, errorMessage, false);
                    // Other exceptions are logged with the request and session; the stack trace
                    // appears in the output only when WebUtils.IsLocal is true.
                    InternalUtils.LogError("页面请求出错", ex, context.Request, context.Session);
                }
                else
                {
                    // A ThreadAbortException, which Response.End and Response.Redirect can raise,
                    // is rethrown so no error body is added.
                    throw;
                }
                DoResponseWrite(context, response, errorMessage);
            }
        }

        /// <summary>
        /// Fills a separate builder from the GSPX cache. When the controller carries
        /// ResolveAttribute (ScriptContext.ServerResolve, set in InvokeController), that text is
        /// embedded in a full page whose init scripts parse and apply it in the browser. Otherwise
        /// the cached text is copied to the output as it is.
        /// </summary>
        private static void DealGspxBuffer(HttpResponse response,
            ScriptContext scriptContext, StringBuilder buffer)
        {
            StringBuilder sb = new StringBuilder();
            GspxResolveHandler.GetGspxCache(response, scriptContext, sb);
            if (scriptContext.ServerResolve)
            {
                PageTag pageTag = new PageTag
                {
                    Title = "欢迎访问...",//此Title不会显示，存order位初始页面时的Title
                    Context = scriptContext
                };

                // The cached text is serialized as a JavaScript string literal, so quotes and line
                // breaks in it cannot end the script early.
                pageTag.AddInitScript(string.Format(@"
                            var pageEx = new Sys.Net.PageRequestEx(true);
                            var gspxString = {0};
                            var delta = pageEx._parseReply(gspxString, true);",
                                  JavaScriptSerializer.SerializeInternal(sb.ToString())));

                pageTag.AddInitScript(@"
                            if (delta.error) {
                                var error = Sys.Net.WebServiceProxy.formatWebServiceFailedServerError(delta.error);
                                $common.alert(error);
                            } else {
                                var delegateSuccess = Function.createDelegate(form, form.serverResolvePageLoaded);
                                pageEx._doSuccess(delegateSuccess, delta);
                            }");
                // The wrapper page is rendered into the caller's buffer; the raw cached text
                // reaches the client only through the init script.
                HtmlTextWriter htmlwrite = new HtmlTextWriter(buffer, true);
                pageTag.DoRenderPage(htmlwrite);
            }
            else
            {
                buffer.Append(sb);
            }
        }

        /// <summary>
        /// Compression requires both the application setting and
        /// ResourceHandler.IsCompressionEnabled; in every other case the text is written
        /// uncompressed.
        /// </summary>
        private static void DoResponseWrite(HttpContext context, HttpResponse response, StringBuilder buffer)
        {
            if (GalbeniaWebSection.ApplicationSettings.EnableCompression && ResourceHandler.IsCompressionEnabled(context, true))
            {
                response.AddHeader("Content-encoding", "gzip");
                // The leaveOpen argument is true, so closing the GZipStream flushes the compressed
                // data without closing the response's output stream.
                GZipStream gZipStream = new GZipStream(response.OutputStream, CompressionMode.Compress, true);
                // The bytes use response.ContentEncoding, which InitResponse sets on the normal
                // rendering path.
                byte[] bufferData = response.ContentEncoding.GetBytes(buffer.ToString());
                gZipStream.Write(bufferData, 0, bufferData.Length);
                gZipStream.Close();
            }
            else
            {
                response.Output.Write(buffer.ToString());
            }
        }

        /// <summary>
        /// Async requests get text/plain and page requests get text/html. The charset name in the
        /// header comes from the application settings, while the body encoding comes from
        /// InternalUtils.DefaultEncoding, so those two settings must agree.
        /// </summary>
        private static void InitResponse(HttpResponse response, ScriptContext scriptContext)
        {
            response.Cache.SetCacheability(HttpCacheability.NoCache);
            if (scriptContext.IsAsyncRequest)
            {
                response.ContentType = "text/plain; charset=" + GalbeniaWebSection.ApplicationSettings.DefaultEncodingName;
            }
            else
            {
                response.ContentType = "text/html; charset=" + GalbeniaWebSection.ApplicationSettings.DefaultEncodingName;
                CheckAddP3PHeader(response);
            }
            response.ContentEncoding = InternalUtils.DefaultEncoding;
            AjaxHandler.AddRequestIDHeader(response);
        }

        private static void CheckAddP3PHeader(HttpResponse response)
        {
            if (Settings.AddP3PHeader)
            {
                // 同步，IE的iframe有中P3P问题，需要加下。
                // 计费里的AJAX.aspx附件下载，IE下需要这个头不能堵cookie
                response.AddHeader("P3P", "CP=CAO PSA OUR");
            }
        }

        /// <summary>
        /// Called by InvokeController when the controller failed. AjaxHandler.InitResponseEncoding
        /// decides the format: a full error page or async block when the response is not XHTML,
        /// otherwise HTML-encoded plain text. It writes directly to the response, so no gzip is
        /// applied.
        /// </summary>
        private static void EndResponse(HttpResponse response, ScriptContext scriptContext, string responseError, bool allowHTML)
        {
            bool isResponseXHTML, isCompressible;
            AjaxHandler.InitResponseEncoding(scriptContext.HttpContext,
                out isResponseXHTML, out isCompressible);
            if (!isResponseXHTML)
            {
                InitResponse(response, scriptContext);

                StringBuilder output = new StringBuilder();
                PrepareResponseErrorOutput(scriptContext, responseError, output, allowHTML);
                response.Write(output.ToString());
            }
            else
            {
                response.Cache.SetCacheability(HttpCacheability.NoCache);
                response.ContentType = "text/plain";
                response.Write(HttpUtility.HtmlEncode(responseError));
            }
        }

        /// <summary>
        /// Page requests use a registered IExceptionFriendly if there is one, and it always gets
        /// the HTML-encoded message whatever allowHTML says. Without one, the built-in error form
        /// is used. Async requests get a PageTag error block instead.
        /// </summary>
        private static void PrepareResponseErrorOutput(ScriptContext scriptContext, string responseError, StringBuilder output, bool allowHTML = false)
        {
            if (!scriptContext.IsAsyncRequest)
            {
                IExceptionFriendly exceptionFriendly = App.ResolveDefault<IExceptionFriendly>();

                if (exceptionFriendly != null)
                {
                    output.Append(exceptionFriendly.GetHtml(scriptContext, HttpUtility.HtmlEncode(responseError)));
                    return;
                }

                string cssUrl = scriptContext.PageInfo.GetGalbeniaWebResourceUrl("skins/error.css");
                string errorWebForm = "<link type='text/css' rel='stylesheet' href='{0}'>\r\n" +
                    "                                      <div class='ErrorCaption'>操作失败，请刷新后重试！如果重试不能解决问题，请将以下错误信息反馈给我们</div>\r\n" +
                    "                                      <div class='ErrorException'>\r\n" +
                    "                                       <pre><p><span class='ErrorTitle'>错误信息:</span>{1}</p></pre>\r\n" +
                    "                                      <div class='CustomHelper'>{2}</div>\r\n" +
                    "                                      </div>";

                // The placeholders are the stylesheet URL, the message (raw only when allowHTML is
                // true) and Settings.CustomHelpHTML, which is inserted unencoded.
                string errorHtml = string.Format(errorWebForm, cssUrl, allowHTML ? responseError : HttpUtility.HtmlEncode(responseError), Settings.CustomHelpHTML);
                output.Append(errorHtml);
            }
            else
            {
                PageTag.PrepareAsyncPageErrorBlock(output, allowHTML ? responseError : HttpUtility.HtmlEncode(responseError));
            }
        }

        #endregion

        #region Script
        private static void InitSqlDebug(HttpContext context)
        {
            DoInitSqlDebug(context, "DebugSql", "__DebugSql");
        }

        /// <summary>
        /// Takes effect only when WebUtils.IsLocal is true. A query value of "1" stores true under
        /// the session key, "0" removes the key, and any other value or a missing parameter leaves
        /// the session unchanged. The flag therefore stays on across later requests until "0" is
        /// sent.
        /// </summary>
        private static void DoInitSqlDebug(HttpContext context, string queryStringKey, string sessionKey)
        {
            if ((WebUtils.IsLocal))
            {// 如果有DebugSql的请求参数，调试用。
                string debugStr = context.Request.QueryString[queryStringKey];
                if (debugStr != null)
                {
                    if ("1" == debugStr)
                    {
                        context.Session[sessionKey] = true;
                    }
                    else if ("0" == debugStr)
                    {
                        context.Session.Remove(sessionKey);
                    }
                }
            }
        }

        /// <summary>
        /// Takes the compiled script from CompileScript, which may return a cached one, and runs it
        /// against the request's context and writer.
        /// </summary>
        internal static void RunScript(ScriptContext scriptContext, HtmlTextWriter writer)
        {
            IScript script = CompileScript(scriptContext);
            script.Run(scriptContext, writer);
        }

        /// <summary>
        /// Fast path: an already cached script is returned without taking the lock. Otherwise,
        /// under the lock, debugging mode first tries a local file through ParseScript. A script
        /// built that way is returned without being stored, so each request reparses it while
        /// nothing is cached. If there is still no script, the page is loaded from the assembly
        /// resource, parsed, compiled and cached.
        /// </summary>
        internal static IScript CompileScript(ScriptContext scriptContext)
        {
            string controllerName = scriptContext.PageInfo.ControllerName;
            IScript script = (IScript)scriptCache[controllerName];

            if (script != null)
            {
                return script;
            }

            lock (scriptCacheLock)
            {
                // The cache is read again under the lock, so a script another thread stored while
                // this one waited is reused rather than parsed again; outside debugging mode it
                // skips the resource load below.
                script = (IScript)scriptCache[controllerName];

                string assemblyName = scriptContext.PageInfo.AssemblyName;
                string pageName = scriptContext.PageInfo.PageName;

                Parser parser = new Parser();
                parser.Context = scriptContext;

                if (scriptContext.IsDebuggingEnabled)
                {
                    script = ParseScript(scriptContext, script, assemblyName, pageName, parser);
                }

                if (script == null)
                {
                    string filePath;
                    Stream stream = ResourceHandler.LoadResourceStream(ResourceUtils.GetAssembly(assemblyName), assemblyName, pageName, out filePath);

                    // The parser's Filename is set from the resource's file path before parsing.
                    parser.Filename = new Url(filePath).ToString();
                    IDynamicGspxConfig dynamicConfig = null;
                    // For a controller that implements IDynamicGspxConfig, the raw XML is handed
                    // to its Build method, and the stream it returns replaces the original for
                    // parsing.
                    if (scriptContext.PageInfo.Controller is IDynamicGspxConfig)
                    {
                        dynamicConfig = scriptContext.PageInfo.Controller as IDynamicGspxConfig;
                        using (XmlTextReader reader = new XmlTextReader(stream))
                        {
                            stream = dynamicConfig.Build(reader);
                        }
                    }

                    script = parser.Parse(stream);
                    script = script.Compile();

                    // Scripts are cached unless a dynamic-config controller's NeedCache returns
                    // false for this controller name, in which case every request rebuilds the
                    // script.
                    if (dynamicConfig == null || dynamicConfig.NeedCache(controllerName))
                    {
                        scriptCache[controllerName] = script;
                    }
                }
            }

            return script;
        }

        /// <summary>
        /// Returns the script passed in unchanged when ResourceHandler finds no local file for the
        /// page; otherwise it parses the local file, going through Build for IDynamicGspxConfig
        /// controllers, and returns a freshly compiled script.
        /// </summary>
        private static IScript ParseScript(ScriptContext scriptContext, IScript script, string assemblyName, string pageName, Parser parser)
        {
            string filePath = ResourceHandler.GetLocalFilePath(assemblyName, pageName);
            if (filePath == null)
            {
                return script;
            }

            if (scriptContext.PageInfo.Controller is IDynamicGspxConfig)
            {
                using (XmlTextReader reader = new XmlTextReader(filePath))
                {
                    using (Stream stream = ((IDynamicGspxConfig)scriptContext.PageInfo.Controller).Build(reader))
                    {
                        script = parser.Parse(stream);
                    }
                }
            }
            else
            {
                script = parser.Parse(filePath);
            }
            return script.Compile();
        }

        /// <summary>
        /// Turns the outcome of the inner overload into a response. On false it adds the P3P
        /// header, then redirects when a URL was set, or writes the error through EndResponse. A
        /// false result with neither a URL nor an error (a monitor veto or an ended controller)
        /// writes nothing. The result is passed back to DoProcessRequest.
        /// </summary>
        internal static bool InvokeController(ScriptContext scriptContext, HttpResponse response)
        {
            string responseRedirect;
            string responseError;
            bool allowHTML;
            bool inited = InvokeController(scriptContext, out responseRedirect, out responseError, out allowHTML);
            if (!inited)
            {
                CheckAddP3PHeader(response);

                if (responseRedirect != null)
                {
                    if (!scriptContext.IsAsyncRequest)
                    {
                        // Passing false to Redirect leaves the response running instead of ending
                        // it; the caller then stops because the result is false.
                        response.Redirect(responseRedirect, false);
                        return inited;
                    }
                    else
                    {
                        // AJAX异步请求也需要重定向跳转
                        response.Redirect(responseRedirect, false);
                        return inited;
                    }
                }

                if (responseError != null)
                {
                    EndResponse(response, scriptContext, responseError, allowHTML);
                }
            }
            return inited;
        }

        /// <summary>
        /// Returns true when no controller type exists, so the page renders without one, or when
        /// every step passed. The order is: login check, instance creation, context, page
        /// parameters, monitor pre-hook, Initialize. Then, in finally, come timing, CheckDispose
        /// and the monitor post-hook. Afterwards, an error is checked first, then the controller's
        /// RedirectUrl, then IsEnded.
        /// </summary>
        internal static bool InvokeController(ScriptContext scriptContext, out string responseRedirect, out string responseError, out bool allowHTML)
        {
            Controller controller;

            Type controllerType = GetControlerType(scriptContext);

            responseRedirect = responseError = null; allowHTML = false;
            if (controllerType == null)
            {
                return true;
            }

            // Passing true makes the check also find NeedLoginAttribute inherited from a base
            // controller class.
            bool needLogin = controllerType.IsDefined(typeof(NeedLoginAttribute), true);
            LoginValidationInfo loginValidator = new LoginValidationInfo();
            loginValidator.IsAjax = false;
            loginValidator.HttpContext = scriptContext.HttpContext;
            loginValidator.NeedLogin = needLogin;
            loginValidator.IsAsyncRequest = scriptContext.IsAsyncRequest;
            loginValidator.ScriptContext = scriptContext;
            loginValidator.ControllerType = controllerType;
            // A null result counts as logged in; only a non-null result with IsLogin false blocks
            // the request.
            BusinessLoginInfo businessLoginInfo = Settings.ILoginChecker.CheckHasLogin(loginValidator);

            if (businessLoginInfo != null && !businessLoginInfo.IsLogin)
            {
                if (!scriptContext.IsAsyncRequest)
                {
                    // 如果需要登录，跳转到登录界面
                    if (!string.IsNullOrEmpty(businessLoginInfo.ResponseRedirect))
                    {
                        responseRedirect = businessLoginInfo.ResponseRedirect;
                    }
                    else
                    {
                        // The current path and query are URL-encoded into Redir; for example, a
                        // request for /app/p.gspx?id=1 gives
                        // LoginPageUrl?Redir=%2fapp%2fp.gspx%3fid%3d1.
                        responseRedirect = string.Format("{0}?Redir={1}",
                          scriptContext.ConvertUrl(LoginPageInfo.LoginPageUrl),
                          HttpUtility.UrlEncode(scriptContext.Request.Url.PathAndQuery));
                    }
                }
                else
                {
                    // Async requests receive an error text instead of a redirect, and a built-in
                    // message is used when ErrorInfo is empty.
                    responseError = businessLoginInfo.ErrorInfo;
                    if (string.IsNullOrEmpty(responseError))
                    {
                        responseError = "会话已失效,请重新登录！";
                    }
                }
                return false;
            }

            controller = (Controller)Activator.CreateInstance(controllerType);
            // Only ResolveAttribute declared on the controller class itself counts here, because
            // inherit is false; DealGspxBuffer reads this flag later.
            scriptContext.ServerResolve = controller.GetType().IsDefined(typeof(ResolveAttribute), false);
            controller.SetContext(scriptContext);

            LogItem logItem = LogQueue.GetLogItem(scriptContext.HttpContext);
            SetPageParams(scriptContext, controller, logItem);
            scriptContext.PageInfo.SetController(controller);

            #region 保存性能统计结果

            // Timing runs only when LogQueue supplies a log item for this request; the finally
            // block reads the stopwatch under the same condition.
            Stopwatch stopWatch = null;
            if (logItem != null)
            {
                stopWatch = Stopwatch.StartNew();
            }
            string taskId = string.Empty;
            #endregion

            string controllerRedirect;
            try
            {
                if (Settings.IHttpHandlerMonitor != null)
                {
                    // The monitor can refuse the request; the method then returns false with no
                    // redirect or error, but the finally block still runs the dispose check and
                    // the monitor's post-hook.
                    bool isOk = Settings.IHttpHandlerMonitor.BeforeScriptHandler(controller, out taskId);
                    if (!isOk)
                    {
                        return false;
                    }
                }

                controller.Initialize();
            }
            catch (AbortException)
            {
                // AbortException认为是Redirect
            }
            catch (ThreadAbortException)
            {
                return false;
            }
            catch (Exception ex)
            {
                // HttpException is rethrown unchanged to DoProcessRequest's handler.
                if (ex is HttpException)
                {
                    throw;
                }

                if (InternalUtils.GetIsSessionException(ex))
                {
                    scriptContext.Session.Clear();
                    responseError = "会话已失效,产品已升级，请按F5刷新或重新登录后才能继续使用!";
                    return false;
                }
                else if (InternalUtils.GetIsMessageException(ex))
                {
                    // Message exceptions are shown with HTML allowed; other exceptions are logged,
                    // and their stack trace is shown only locally.
                    allowHTML = true;

                    // 此消息异常输出在界面上
                    responseError = ex.Message;
                }
                else
                {
                    responseError = WebUtils.IsLocal ? ex.Message + "\r\n" + ex.StackTrace : ex.Message;
                    InternalUtils.LogError("页面初始化失败", ex, scriptContext.Request);
                }
                return false;
            }
            finally
            {
                #region 统计各个页面的执行时间
                if (logItem != null)
                {
                    // Records only the time spent in the monitor pre-hook and Initialize, in
                    // milliseconds.
                    logItem.BusinessElapsedMilliseconds = stopWatch.ElapsedMilliseconds;
                }

                try
                {
                    // A failure in the dispose check replaces any earlier responseError.
                    InternalUtils.CheckDispose(controller, "Initialize");
                }
                catch (Exception ex)
                {
                    responseError = WebUtils.IsLocal ? ex.Message + "\r\n" + ex.StackTrace : ex.Message;
                    InternalUtils.LogError("页面初始化失败", ex, scriptContext.Request);
                }
                #endregion

                #region 调用后置处理
                if (Settings.IHttpHandlerMonitor != null)
                {
                    try
                    {
                        // The post-hook's task info is paired with the taskId from
                        // BeforeScriptHandler; if BeforeScriptHandler never ran, taskId is still
                        // the empty string.
                        string taskInfo = Settings.IHttpHandlerMonitor.AfterScriptHandler();

                        // 回调到监视器进行相关结果的统计工作
                        Settings.IHttpHandlerMonitor.SummaryProcess(taskId, taskInfo, controller.HttpContext);
                    }
                    catch (Exception ex)
                    {
                        // Post-hook failures also overwrite responseError. When the try block
                        // completed normally, this alone makes the method return false below.
                        if (InternalUtils.GetIsSessionException(ex))
                        {
                            scriptContext.Session.Clear();
                            responseError = "会话已失效,产品已升级，请按F5刷新或重新登录后才能继续使用!";
                        }
                        else
                        {
                            responseError = WebUtils.IsLocal ? ex.Message + "\r\n" + ex.StackTrace : ex.Message;
                            InternalUtils.LogError("IHttpHandlerMonitor.AfterScriptHandler失败", ex, scriptContext.Request);
                        }
                    }
                }
                #endregion
            }

            // Errors set in the finally block are checked before the redirect, so an error takes
            // priority over a controller redirect.
            if (!string.IsNullOrEmpty(responseError))
            {
                return false;
            }

            controllerRedirect = controller.RedirectUrl;
            if (!string.IsNullOrEmpty(controllerRedirect))
            {
                // The controller's URL goes through ScriptContext.ConvertUrl before
                // InvokeController redirects to it.
                responseRedirect = scriptContext.ConvertUrl(controllerRedirect);
                return false;
            }

            if (controller.IsEnded)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads page parameters from the request and falls back to the "__Params" request value
        /// when the request has none. The JSON is deserialized with a ParamsConverter registered on
        /// the controller before deserialization. Empty input leaves the controller's parameters
        /// unset and skips logging.
        /// </summary>
        private static void SetPageParams(ScriptContext scriptContext, Controller controller, LogItem logItem)
        {
            string pageParams = InternalUtils.GetPageParams(scriptContext.Request);

            if (string.IsNullOrEmpty(pageParams) && scriptContext.RequestParams != null && scriptContext.RequestParams.ContainsKey("__Params"))
            {
                pageParams = scriptContext.RequestParams["__Params"].ToString();
            }

            if (!string.IsNullOrEmpty(pageParams))
            {
                JavaScriptSerializer ser = JavaScriptSerializer.CreateInstance();
                controller.SetObjectConverter(new ParamsConverter(ser, "pageParams"));

                IDictionary<string, object> parameters = (IDictionary<string, object>)ser.DeserializeObject(pageParams);

                if (logItem != null)
                {
                    logItem.Url = scriptContext.Request.Path;
                    logItem.Params = InternalUtils.FormatPageParams(parameters);
                }

                controller.SetPageParams(parameters);
            }
        }

        /// <summary>
        /// Results are cached by controller name, including null. A miss looks the type up
        /// case-insensitively in the page's assembly, and a registered IScriptController may
        /// replace the result. When the type's full name differs from the requested name, for
        /// example "a.bpage" resolving to "A.BPage", PageInfo is renamed and the type is returned
        /// without caching. CompileScript then caches the script under the corrected name.
        /// </summary>
        private static Type GetControlerType(ScriptContext scriptContext)
        {
            string controllerName = scriptContext.PageInfo.ControllerName;
            Type controllerType;

            if (controllerTypeCache.ContainsKey(controllerName))
            {
                controllerType = (Type)controllerTypeCache[controllerName];
            }
            else
            {
                controllerType = ResourceUtils.GetAssembly(scriptContext.PageInfo.AssemblyName)
                    .GetType(controllerName, false, true);

                bool controllerTypeNotRegister = true;

                IScriptController scriptController = App.GetServiceDefault<IScriptController>("");

                if (scriptController != null)
                {
                    controllerType = scriptController.GetControllerType(controllerName, controllerType, scriptContext.Request);
                }

                // 检查控制器是否大小写敏感（GSPXPageInfo.xml中的控制器的大小写必须一致）
                if (controllerType != null)
                {
                    string realControllerName = controllerType.FullName;
                    if (controllerName != realControllerName)
                    {
                        controllerName = realControllerName;
                        scriptContext.PageInfo.SetControllerName(realControllerName);
                        return controllerType;
                    }
                }

                if (controllerTypeNotRegister)
                {
                    controllerTypeCache[controllerName] = controllerType;
                }
            }

            return controllerType;
        }
        #endregion

        #region IHttpHandler Members

        /// <summary>
        /// ASP.NET may reuse one instance for many requests; this is possible because all shared
        /// state lives in static fields.
        /// </summary>
        bool IHttpHandler.IsReusable
        {
            get { return true; }
        }
        #endregion
    }
}
