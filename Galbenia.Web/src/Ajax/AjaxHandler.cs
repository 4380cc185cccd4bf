/*
 * Routes an Ajax web-service call to the method described by a WebServiceMethodData and writes
 * that method's serialized result, or an error object, to the response. CreateHandler picks a
 * handler subclass from the service's and method's session needs and the X-ServerAsync header.
 * ProcessRequest then runs ExecuteWebServiceCall, which checks login, reads the parameters from a
 * POST body (JSON, optionally gzipped, or a multipart form with files), calls InvokeMethod and
 * serializes the return value. Any exception from these steps is rewritten by
 * WriteExceptionJsonString as an error response. The asynchronous variant runs the same work on
 * its own background thread and reports completion through an IAsyncResult. The compression
 * settings are read once in the static constructor and shared by every handler.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;
using Galbenia.Configuration;
using Galbenia.Web.Common;
using Galbenia.Web.Handlers;
using Galbenia.Web.Script;
using Galbenia.Web.Validation;
using Microsoft.JScript;

namespace Galbenia.Web.Ajax
{
    /// <summary>
    /// Ajax处理程序
    /// </summary>
    class AjaxHandler : IHttpHandler
    {
        /// <summary>
        /// Set by CreateHandler right after the handler is constructed, and read by ProcessRequest,
        /// so a handler only works when it comes from CreateHandler.
        /// </summary>
        private WebServiceMethodData _webServiceMethodData;
        private const string JsonContentType = "application/json";
        /// <summary>
        /// Cleared by the static constructor when the configured threshold is not a non-negative
        /// integer, and from then on InvokeMethod never gzips a response.
        /// </summary>
        private static bool compressionEnabled  = true;
        
        /// <summary>
        /// 数据压缩阈值，只有在数据长度大于此阈值时才对数据进行采用gzip压缩。
        /// </summary>
        private static int dataCompressThreshold = 1024;
        /// <summary>
        /// Runs once, before the handler type is first used. A missing or empty setting keeps the
        /// defaults (enabled, threshold 1024). "0" makes any non-empty result eligible for gzip.
        /// "-5" or "abc" disable compression and leave the threshold at 1024.
        /// </summary>
        static AjaxHandler(){
            string temp = AppSettings.GetString("Silverlight.DataCompressThreshold");
            if (!string.IsNullOrEmpty(temp))
            {
                int r;
                if(!int.TryParse(temp,out r) || r < 0)
                {
                    compressionEnabled= false;
                    return;
                }
                dataCompressThreshold = r;
            }
        }
        /// <summary>
        /// 创建处理程序
        /// </summary>
        /// <param name="context">HTTP上下文</param>
        /// <returns>处理程序</returns>
        internal static IHttpHandler CreateHandler(HttpContext context)
        {
            // Path info must be a slash followed by at least one character, such as "/GetList". An
            // empty value or a bare "/" is rejected before any service lookup happens.
            if (context.Request.PathInfo.Length < 2 || context.Request.PathInfo[0] != '/')
            {
                throw new InvalidOperationException("Invalid web service call, expected path info of /js/<Method>.");
            }
            // Substring(2) drops the leading "~/" of the app-relative path, so "~/Services/Order"
            // is looked up as "Services/Order".
            string servicePath = context.Request.AppRelativeCurrentExecutionFilePath.Substring(2);
            WebServiceData webServiceData = WebServiceData.GetWebServiceData(servicePath);
            // The method name is the path info without its leading slash, so "/GetList" becomes
            // "GetList".
            string methodName = context.Request.PathInfo.Substring(1);

            // Only the exact header value "true" selects an asynchronous handler; any other value,
            // or no header, gives a synchronous one.
            bool serverAsync = context.Request.Headers["X-ServerAsync"] == "true";
            return CreateHandler(webServiceData, methodName, serverAsync);
        }

        private static IHttpHandler CreateHandler(WebServiceData webServiceData, string methodName, bool serverAsync)
        {
            WebServiceMethodData methodData = webServiceData.GetMethodData(methodName);
            AjaxHandler ajaxHandler;
            // Session state is requested when either the service or the method needs it. The async
            // check comes first, so an async call with a session gets full session state even if
            // the method asks for a read-only session.
            if (webServiceData.RequiresSession || methodData.RequiresSession)
            {
                if (serverAsync)
                {
                    ajaxHandler = new AjaxAsyncHandlerWithSession();
                }
                else if (methodData.ReadOnlySession)
                {
                    ajaxHandler = new AjaxHandlerWithReadOnlySession();
                }
                else
                {
                    ajaxHandler = new AjaxHandlerWithSession();
                }
            }
            else
            {
                // Without session needs the only choice is synchronous or asynchronous.
                ajaxHandler = (serverAsync ? new AjaxAsyncHandler() : new AjaxHandler());
            }
            // Each handler carries the data of one method, which is why IsReusable returns false
            // and a new handler is built for every request.
            ajaxHandler._webServiceMethodData = methodData;
            return ajaxHandler;
        }

        /// <summary>
        /// Turns off server-side output caching and sends max-age 0, so every Ajax result is
        /// fetched fresh and never served from cache.
        /// </summary>
        private static void InitializeCachePolicy(HttpContext context)
        {
            context.Response.Cache.SetNoServerCaching();
            context.Response.Cache.SetMaxAge(TimeSpan.Zero);
        }

        private static bool IsJsonCall(string contentType)
        {
            // A prefix match, so "application/json; charset=utf-8" also counts as a JSON call.
            return contentType.StartsWith(JsonContentType);
        }
        private static bool IsJsonCall(HttpContext context)
        {
            return IsJsonCall(context.Request.ContentType);
        }
        /// <summary>
        /// Non-JSON calls, such as multipart uploads, get text/html.
        /// </summary>
        private static string GetResponseContentType(bool isJsonCall)
        {
            if (isJsonCall)
            {
                return "application/json";
            }
            return "text/html";
        }

        #region 取得请求中的参数

        /// <summary>
        /// Returns a map from parameter name to raw value. For JSON the whole body is that map. For
        /// multipart form data all fields and files are wrapped in one dictionary, stored under the
        /// name of the method's single parameter.
        /// </summary>
        private static IDictionary<string, object> GetRawParamsFromPostRequest(HttpContext context, JavaScriptSerializer serializer, WebServiceMethodData methodData)
        {
            HttpRequest request = context.Request;
            string contentType = request.ContentType;
            if (contentType.StartsWith("application/json"))
            {
                // Environment.TickCount is in milliseconds. The time spent reading the body is
                // stored only when the request's log item is a WebLogItem.
                int time = Environment.TickCount;
                string input;
                // The header value is compared exactly, so only the lower-case value "gzip" makes
                // the body be decompressed before it is read as UTF-8.
                if (request.Headers["Content-encoding"] == "gzip")
                {
                    Stream gzipStream = new System.IO.Compression.GZipStream(request.InputStream, System.IO.Compression.CompressionMode.Decompress);
                    StreamReader reader = new StreamReader(gzipStream, Encoding.UTF8);
                    input = reader.ReadToEnd();
                }
                else
                {
                    var str = new StreamReader(request.InputStream).ReadToEnd();
                    input = str;
                }

                int readElapsed = Environment.TickCount - time;
                LogItem logItem = Galbenia.Web.Common.LogQueue.GetLogItem(context);
                if (logItem is WebLogItem)
                {
                    ((WebLogItem)logItem).ReadNetworkElapsed = readElapsed;
                }
                // An empty body yields an empty map, so a method without parameters can be called
                // with no body at all.
                if (string.IsNullOrEmpty(input))
                {
                    return new Dictionary<string, object>();
                }
                return serializer.Deserialize<IDictionary<string, object>>(input);
            }
            else
            {
                if (!contentType.StartsWith("multipart/form-data"))
                {
                    throw new InvalidOperationException("不支持的 ContentType：" + contentType);
                }
                // All form fields and files go into a single dictionary, so the receiving method
                // must declare exactly one parameter to take it.
                if (methodData.ParameterDatas.Count != 1)
                {
                    throw new InvalidOperationException(string.Format("文件上传的接收方法“{0}”参数只能是一个，现在是 {1} 个", methodData.MethodName, methodData.ParameterDatas.Count));
                }
                // For these user-agent markers, or when a MultiFileUpload query key is present,
                // the form is decoded as UTF-8. The encoding is set before Request.Form is first
                // read on the next line, so that the form is parsed with it.
                if (request.UserAgent.IndexOf("Rokh") >= 0 || request.UserAgent.IndexOf("Dalvik/") >= 0 || request.UserAgent.IndexOf("Shockwave Flash") >= 0 || request.QueryString["MultiFileUpload"] != null)
                {
                    request.ContentEncoding = Encoding.UTF8;
                }
                // The "_dataField" form field holds JavaScript-escaped JSON with the non-file
                // values. It is unescaped with the JScript unescape function before it is
                // deserialized.
                string value = request.Form["_dataField"];
                if (!string.IsNullOrEmpty(value))
                {
                    value = GlobalObject.unescape(value);
                }
                IDictionary<string, object> dictionary;
                if (string.IsNullOrEmpty(value))
                {
                    dictionary = new Dictionary<string, object>();
                }
                else
                {
                    dictionary = serializer.Deserialize<IDictionary<string, object>>(value);
                }
                // Each uploaded file is added to the same dictionary under its form key, next to
                // the deserialized fields.
                foreach (string fileKey in request.Files.AllKeys)
                {
                    HttpPostedFile postedFile = request.Files[fileKey];
                    dictionary.Add(fileKey, postedFile);
                }
                // This takes the first parameter's name, which the count check above makes the
                // only one.
                string parameterName = null;
                foreach (WebServiceParameterData parameterData in methodData.ParameterDatas)
                {
                    parameterName = parameterData.ParameterInfo.Name;
                    break;
                }
                // For example, a method Upload(IDictionary<string, object> data) receives {"data":
                // {fields..., "file1": HttpPostedFile}}.
                return new Dictionary<string, object>
				{{
					parameterName,
					dictionary
				}};
            }
        }

        /// <summary>
        /// Only POST is accepted; a request with any other HTTP verb throws before anything is read
        /// from it.
        /// </summary>
        private static IDictionary<string, object> GetRawParams(WebServiceMethodData methodData, HttpContext context)
        {
            if (context.Request.HttpMethod == "POST")
            {
                return GetRawParamsFromPostRequest(context, methodData.Owner.Serializer, methodData);
            }
            throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "An attempt was made to call the method '{0}' using a {1} request, which is not allowed.", methodData.MethodName, "GET"));
        }

        #endregion

        #region 调用方法

        /// <summary>
        /// The full HTTP call path: create the target instance if needed, let the monitor veto the
        /// call, invoke the method, record timings, then serialize the result and write it to the
        /// response.
        /// </summary>
        internal static void InvokeMethod(HttpContext context, WebServiceMethodData methodData, IDictionary<string, object> rawParams)
        {
            InitializeCachePolicy(context);
            object caller = null;
            if (!methodData.IsStatic)
            {
                // An instance method gets a fresh object of the owning type for each call, made
                // with its parameterless constructor and passed to CheckDispose afterwards.
                caller = Activator.CreateInstance(methodData.Owner.TypeData.Type);
            }
            //执行之前的操作
            string monitorToken = string.Empty;
            // When BeforeAjaxHandler returns false, the method is not called and nothing is
            // written to the response here. The instance is still passed to CheckDispose.
            if (Settings.IHttpHandlerMonitor != null)
            {
                if (!Settings.IHttpHandlerMonitor.BeforeAjaxHandler(caller, methodData.MethodName, rawParams, out monitorToken))
                {
                    if (caller != null) InternalUtils.CheckDispose(caller, methodData.MethodName);
                    return;
                }

            }
            LogItem logItem = Galbenia.Web.Common.LogQueue.GetLogItem(context);
            // Starts at -1 when there is no log item and at 0 otherwise. It is passed by ref into
            // the call, and the resulting value is stored on the log item.
            long serverElapsed = (logItem == null) ? -1L : 0L;
            object obj;
            // The finally block runs disposal, timing and the monitor's After/Summary steps even
            // when the method throws. The exception then continues up to ExecuteWebServiceCall's
            // catch.
            try
            {
                obj = methodData.CallMethodFromRawParams(caller, rawParams, ref serverElapsed);
            }
            finally
            {
                if (caller != null)
                {
                    InternalUtils.CheckDispose(caller, methodData.MethodName);
                }
                if (logItem != null)
                {
                    logItem.BusinessElapsedMilliseconds = serverElapsed;
                }
                //执行之后
                if (Settings.IHttpHandlerMonitor != null)
                {
                    string result = Settings.IHttpHandlerMonitor.AfterAjaxHandler();
                    Settings.IHttpHandlerMonitor.SummaryProcess(monitorToken, result, context);
                }
            }
            context.Response.ContentType = GetResponseContentType(IsJsonCall(context));
            string s = string.Empty;
            // X-JSONFormat "true" selects plain JSON; any other value uses the Silverlight
            // serialization format.
            JavaScriptSerializer.SerializationFormat format = (context.Request.Headers["X-JSONFormat"] == "true") ? JavaScriptSerializer.SerializationFormat.JSON : JavaScriptSerializer.SerializationFormat.Silverlight;
            // A configured IJsonConvert takes the place of the service's own serializer for
            // results.
            if (Settings.IJsonConvert != null)
            {
                s = Settings.IJsonConvert.Serialize(obj, format);
            }
            else
            {
                s = methodData.Owner.Serializer.Serialize(obj, format);
            }
            // A null serialization writes nothing, which leaves the response body empty.
            if (s != null)
            {
                bool isSilverlightClient;
                bool isV5Client;
                InitResponseEncoding(context, out isSilverlightClient, out isV5Client);
                HttpResponse response = context.Response;
                // Gzip needs all four conditions: a Silverlight or V5 client, compression enabled,
                // a result longer than the threshold (counted in characters), and ResourceHandler
                // agreeing for this request. With threshold 1024, a 1500-character result is
                // compressed and an 800-character one is written as is.
                if (((isSilverlightClient || isV5Client) && compressionEnabled) && ((s.Length > dataCompressThreshold) && ResourceHandler.IsCompressionEnabled(context, true)))
                {
                    response.AddHeader("Content-encoding", "gzip");
                    // The leaveOpen argument is true, so closing the gzip stream flushes its
                    // trailer but leaves the response output stream open.
                    Stream stream = new System.IO.Compression.GZipStream(response.OutputStream, System.IO.Compression.CompressionMode.Compress, true);
                    // The response encoding was set to UTF-8 by InitResponseEncoding for the
                    // client types that reach this branch.
                    byte[] bytes = response.ContentEncoding.GetBytes(s);
                    stream.Write(bytes, 0, bytes.Length);
                    stream.Close();
                }
                else
                {
                    response.Write(s);
                }
            }
        }
        /// <summary>
        /// 方法调用
        /// </summary>
        /// <param name="methodData"></param>
        /// <param name="rawParams"></param>
        /// <returns></returns>
         internal static string InvokeMethod(WebServiceMethodData methodData, IDictionary<string, object> rawParams)
        {
            // A variant with no HttpContext, used by ApiGateway.InvokeApi. It has no monitor
            // hooks, cache policy, logging or compression, and it always returns the result as
            // JSON text from the service's serializer.
            object caller = null;
            if (!methodData.IsStatic)
            {
                caller = Activator.CreateInstance(methodData.Owner.TypeData.Type);
            }

            object obj;
            try
            {
                // This elapsed time is needed by the call's signature but is not kept afterwards.
                long serverElapsed = 0L;
                obj = methodData.CallMethodFromRawParams(caller, rawParams, ref serverElapsed);
            }
            finally
            {
                if (caller != null)
                {
                    InternalUtils.CheckDispose(caller, methodData.MethodName);
                }
            }
            return methodData.Owner.Serializer.Serialize(obj, JavaScriptSerializer.SerializationFormat.JSON);
        }
        #endregion

        #region 处理请求

        /// <summary>
        /// Responses are UTF-8 for "SLJson" (Silverlight) clients, "V5" clients and Flash upload
        /// user agents, and InternalUtils.DefaultEncoding otherwise. The out flags let callers
        /// choose compression and error format without reading the header again.
        /// </summary>
        internal static void InitResponseEncoding(HttpContext context, out bool isSilverlightClient, out bool isV5Client)
        {
            var clientType = context.Request.Headers["X-ClientType"];
            isSilverlightClient = clientType == "SLJson";
            bool isFlashUpload = (context.Request.UserAgent != null) && (context.Request.UserAgent.IndexOf("Shockwave Flash") >= 0);
            isV5Client = (clientType == "V5");
            if (((isSilverlightClient || isV5Client) || isFlashUpload))
            {
                context.Response.ContentEncoding = Encoding.UTF8;
            }
            else
            {
                context.Response.ContentEncoding = InternalUtils.DefaultEncoding;
            }
        }

        internal static void AddRequestIDHeader(HttpResponse response)
        {
            // The header is added only when the call context holds a "_RequestID" value.
            // ExecuteWebServiceCall runs InitCallContext before it calls this method.
            object val = ApplicationContext.GetValue("_RequestID");
            if(val != null)
            {
                response.AddHeader("RequestID", val.ToString());
            }
        }
       
        /// <summary>
        /// Exceptions from the login check, parameter reading, the call and serialization are all
        /// caught here and turned into an error response. None of them reaches the async handler's
        /// stored error.
        /// </summary>
        internal static void ExecuteWebServiceCall(HttpContext context, WebServiceMethodData methodData)
        {
            try
            {
                ApplicationContext.InitCallContext(context);
                AddRequestIDHeader(context.Response);
                // Login is required only when both the service and the method require it.
                bool needLogin = methodData.Owner.NeedLogin && methodData.NeedLogin;
                LoginValidationInfo lvi = new LoginValidationInfo
                {
                    IsAjax = true,
                    HttpContext = context,
                    NeedLogin = needLogin,
                    IsAsyncRequest = true,
                    WebServiceMethodData = methodData
                };
                // A null result from the login checker lets the call go ahead. Only a non-null
                // result with IsLogin false stops it, with a default message when none is
                // supplied.
                BusinessLoginInfo info = Settings.ILoginChecker.CheckHasLogin(lvi);
                if (((info != null) && !info.IsLogin))
                {
                    if (string.IsNullOrEmpty(info.ErrorInfo))
                    {
                        info.ErrorInfo = "会话已失效,请重新登录！";
                    }
                    // Throwing into this method's own catch sends a failed login through the same
                    // error-writing path as a failing method.
                    throw new Exception(info.ErrorInfo);
                }
                var rawParams = GetRawParams(methodData, context);
                InvokeMethod(context, methodData, rawParams);
            }
            catch (Exception ex)
            {
                WriteExceptionJsonString(context, ex);
                if (Settings.IHttpHandlerMonitor != null)
                {
                    // The monitor gets the inner exception when there is one, such as the method's
                    // own exception wrapped by reflection.
                    Settings.IHttpHandlerMonitor.OnError(context, ex.InnerException ?? ex);
                }
            }
        }
        /// <summary>
        /// Clears headers and any content written so far, then writes a serialized error object. V5
        /// clients get only a Message field; other clients get a _ScriptWebServiceError with the
        /// exception type, the custom return value and, on local requests only, the stack trace.
        /// </summary>
        internal static void WriteExceptionJsonString(HttpContext context, Exception ex)
        {
            context.Response.ClearHeaders();
            context.Response.ClearContent();
            context.Response.Clear();
            InitializeCachePolicy(context);
            AddRequestIDHeader(context.Response);
            bool isJsonCall = IsJsonCall(context);
            context.Response.ContentType = GetResponseContentType(isJsonCall);
            bool isSilverlightClient;
            bool isV5Client;
            InitResponseEncoding(context, out isSilverlightClient, out isV5Client);
            // Only one level of wrapping is removed, so the message comes from the invoked
            // method's own exception.
            if ((ex is TargetInvocationException))
            {
                ex = ex.InnerException;
            }
            // NeedLog drives three things: HTML-encoding of the message, the 500 status for JSON
            // clients, and the final LogError call. Messages of exceptions that are not logged are
            // sent unencoded.
            bool needLog = InternalUtils.NeedLog(ex);
            string message = needLog ? HttpUtility.HtmlEncode(ex.Message) : ex.Message;
            if ((ex is OutOfMemoryException))
            {
                message = "服务器内存不够，请关掉部分窗口后重试！";
            }
            else if (InternalUtils.GetIsSessionException(ex))
            {
                // A session exception also clears the current session before the re-login message
                // is sent.
                context.Session.Clear();
                message = "会话已失效,产品已升级，请按F5刷新或重新登录后才能继续使用!";
            }
            object value;
            if (!isV5Client)
            {
                value = new _ScriptWebServiceError(message, WebUtils.IsLocal ? ex.StackTrace : null, ex.GetType().FullName, ex as ICustomException);
            }
            else
            {
                value = new HashObject(new[] { "Message" }, new object[] { message });
            }
            string json = JavaScriptSerializer.SerializeInternal(value);
            // Plain JSON clients (JSON content type, not SLJson) learn of the error from the
            // jsonerror and jsonmessage headers, and for logged errors also from a 500 status.
            // Silverlight and form clients get only the body, with the status left unchanged.
            if (isJsonCall && !isSilverlightClient)
            {
                if (needLog)
                {
                    context.Response.StatusCode = 500;
                    context.Response.StatusDescription = HttpWorkerRequest.GetStatusDescription(500);

                    //当 TrySkipIisCustomErrors 为 True 时，IIS 不会显示出自己的错误信息，
                    //而是输出服务器返回的错误信息。需要配合设置 httpErrors 节点：
                    context.Response.TrySkipIisCustomErrors = true;

                    //httpErrors 有三个模式，即 Auto、Custom 和 Detailed。默认为 Auto。
                    //Detailed：无论是远程还是本机访问，统一返回应用程序内产生的错误信息。
                    //Custom：释放默认的自定义错误页面，让应用程序自己处理该问题。
                    //Auto：智能化处理，如果是远程访问，释放500错误页面；如果是本地访问，则应用程序自己处理该问题。
                }

                context.Response.AddHeader("jsonerror", "true");
                if (ex is System.OutOfMemoryException)
                {
                    message = "结果记录数太大，请调整查询条件后重试";
                }
                // The header carries the final message, which for OutOfMemoryException is the
                // replacement text set just above.
                context.Response.AddHeader("jsonmessage", message);
                context.Response.ContentType = context.Response.ContentType + "; charset=utf-8";
                // Written as UTF-8 without a byte-order mark, matching the charset appended on the
                // previous line. Disposing the writer also closes the response output stream.
                using (StreamWriter writer = new StreamWriter(context.Response.OutputStream, new UTF8Encoding(false)))
                {
                    writer.Write(json);
                    writer.Flush();
                }
            }
            else
            {
                context.Response.Write(json);
            }
            // The error is logged only after the response has been written.
            if (needLog)
            {
                InternalUtils.LogError("WebService调用出错", ex, context.Request, context.Session);
            }
        }

        /// <summary>
        /// Entry point for synchronous handlers. AjaxAsyncHandler overrides it to set
        /// HttpContext.Current first.
        /// </summary>
        public virtual void ProcessRequest(HttpContext context)
        {
            ExecuteWebServiceCall(context, _webServiceMethodData);
        }

        /// <summary>
        /// Returns false because each instance holds the method data of one request.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
        #endregion
    }

    /// <summary>
    /// Silverlight调用错误
    /// </summary>
    public class _ScriptWebServiceError
    {
        /// <summary>
        /// 错误消息
        /// </summary>
        public string Message;

        /// <summary>
        /// 堆栈信息
        /// </summary>
        public string StackTrace;

        /// <summary>
        /// 异常类
        /// </summary>
        public string ExceptionType;

        /// <summary>
        /// 返回值
        /// </summary>
        public object ReturnValue;

        /// <summary>
        /// Silverlight调用错误
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="stack"></param>
        /// <param name="type"></param>
        /// <param name="custom"></param>
        public _ScriptWebServiceError(string msg, string stack, string type, ICustomException custom = null)
        {
            // ReturnValue is copied from the exception when it implements ICustomException, so the
            // client can receive a value together with the error; otherwise it is null.
            this.Message = msg;
            this.StackTrace = stack;
            this.ExceptionType = type;
            this.ReturnValue = custom == null ? null : custom.ReturnValue;
        }

    }
    /// <summary>
    /// These subclasses only add marker interfaces that make ASP.NET load session state; their
    /// request handling is the same as the base class.
    /// </summary>
    class AjaxHandlerWithSession : AjaxHandler, System.Web.SessionState.IRequiresSessionState
    {

    }

    /// <summary>
    /// IReadOnlySessionState gives the handler read access to the session without taking the
    /// session's exclusive write lock.
    /// </summary>
    class AjaxHandlerWithReadOnlySession : AjaxHandler, System.Web.SessionState.IReadOnlySessionState, System.Web.SessionState.IRequiresSessionState
    {

    }

    class AjaxAsyncHandlerWithSession : AjaxAsyncHandler, System.Web.SessionState.IRequiresSessionState
    {

    }

    /// <summary>
    /// Each request runs on a new dedicated thread instead of the request thread, and ASP.NET is
    /// told of completion through AsyncRequestState.
    /// </summary>
    class AjaxAsyncHandler : AjaxHandler, IHttpAsyncHandler
    {

        public IAsyncResult BeginProcessRequest(HttpContext context, AsyncCallback cb, object extraData)
        {
            AsyncRequestState state = new AsyncRequestState(context, cb, extraData);

            // The thread runs AsyncRequest.ProcessRequest, which calls the virtual ProcessRequest
            // and then completes the state, invoking ASP.NET's callback.
            var thread = new System.Threading.Thread(new System.Threading.ThreadStart(new AsyncRequest(state, ProcessRequest).ProcessRequest));
            // A background thread does not keep the process alive while a request is still
            // running.
            thread.IsBackground = true;
            thread.Start();
            return state;
        }

        public override void ProcessRequest(HttpContext context)
        {
            // The new thread starts with no HttpContext.Current, so it is set here for code
            // further down that reads Current.
            System.Web.HttpContext.Current = context;
            base.ProcessRequest(context);
        }

        public void EndProcessRequest(IAsyncResult result)
        {
            // An error of the background thread is raised here, on the caller's side.
            Exception error = ((AsyncRequestState)result)._error;
            // The original exception is kept as the inner exception of an HTTP 500 HttpException.
            if (error != null)
                throw new HttpException(500, error.Message, error);
        }

        #region AsyncState
        /// <summary>
        /// The IAsyncResult handed back to ASP.NET. The worker thread marks it complete through
        /// CompleteRequest, and EndProcessRequest reads its _error field.
        /// </summary>
        private class AsyncRequestState : IAsyncResult
        {
            internal HttpContext _context;
            internal AsyncCallback _cb;
            internal object _extraData;
            internal Exception _error;
            bool _isCompleted;
            System.Threading.ManualResetEvent _callCompleteEvent;

            internal AsyncRequestState(HttpContext context, AsyncCallback cb, object extraData)
            {
                _context = context;
                _cb = cb;
                _extraData = extraData;
            }

            /// <summary>
            /// Order matters here: the flag is set first, then the event, then the callback, so a
            /// callback that checks IsCompleted already sees true.
            /// </summary>
            internal void CompleteRequest()
            {

                // Set the flag to indicate that the work is completed
                _isCompleted = true;

                // Signal the event if required.
                lock (this)
                {
                    if (_callCompleteEvent != null)
                        _callCompleteEvent.Set();
                }

                // Call the user-provided callback.
                if (_cb != null)
                    _cb(this);

            }

            #region Implement IAsyncResult
            public object AsyncState
            {
                get
                {
                    return _extraData;
                }
            }

            public bool CompletedSynchronously
            {
                get
                {
                    return false;
                }
            }

            public bool IsCompleted
            {
                get
                {
                    return _isCompleted;
                }
            }

            /// <summary>
            /// The wait handle is created lazily, under the same lock that CompleteRequest uses
            /// when it sets the event.
            /// </summary>
            public System.Threading.WaitHandle AsyncWaitHandle
            {
                get
                {
                    lock (this)
                    {
                        if (_callCompleteEvent == null)
                            _callCompleteEvent = new System.Threading.ManualResetEvent(false);

                        return _callCompleteEvent;
                    }
                }
            }
            #endregion
        }

        delegate void ProcessRequestDelegate(HttpContext context);
        private class AsyncRequest
        {
            AsyncRequestState _asyncRequestState;
            ProcessRequestDelegate _processRequestDelegate;

            public AsyncRequest(AsyncRequestState ars, ProcessRequestDelegate prd)
            {
                this._asyncRequestState = ars;
                this._processRequestDelegate = prd;
            }

            /// <summary>
            /// Runs on the worker thread. Completion is signalled in finally, so ASP.NET is
            /// notified whether the request succeeds or fails.
            /// </summary>
            public void ProcessRequest()
            {
                try
                {
                    // Process the request
                    this._processRequestDelegate(this._asyncRequestState._context);
                }
                catch (Exception ex)
                {
                    // Exceptions must not escape the background thread; EndProcessRequest raises it
                    this._asyncRequestState._error = ex;
                }
                finally
                {
                    // Complete it
                    this._asyncRequestState.CompleteRequest();
                }
            }
        }
        #endregion
    }
}
