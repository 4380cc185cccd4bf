/*
 * Serves as the base for script page controllers: it resolves dependencies from the IoC container
 * and releases them on Dispose, exposes the request, session and ScriptContext, and records
 * redirect and end requests for the host to read. The host supplies the context and object
 * converter through SetContext and SetObjectConverter before the members that use them run. Page
 * variables live in session under keys prefixed by a hash of the page path, and RequestParams lets
 * the script context's parameters take precedence over the query string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Web;
using System.Web.SessionState;
using Galbenia.Dependency;
using Galbenia.Web.Exceptions;
using Galbenia.Web.Script.UI;

namespace Galbenia.Web.Script
{
    [Ajax.WebService(EnableSession = true)]
    public class Controller : IController, IDisposable
    {
        /// <summary>
        /// Supplied through SetContext; HttpContext, RequestParams, AddClientContext and
        /// GetPageVarName read it, and RequestParams and a server-side AddClientContext need it to
        /// be non-null.
        /// </summary>
        private ScriptContext context;
        private HttpContext httpContext;
        private string redirectUrl;
        private bool ended;
        private IObjectConverter objectConverter;
        private RequestParams requestParams;
        internal void SetContext(ScriptContext context)
        {
            this.context = context;
        }

        internal void SetObjectConverter(IObjectConverter objectConverter)
        {
            this.objectConverter = objectConverter;
        }

        /// <summary>
        /// Objects returned by the Resolve overloads, handed back to the container in
        /// Dispose(true); results of ResolveAsDisposable are not kept here.
        /// </summary>
        private List<object> _manualReslovedObjects;

        public string PagerID { get; private set; }

        public Controller()
        {
            // Bound to the shared container instance, so the Resolve overloads return null only if
            // that instance is null.
            IocResolver = IocManager.Instance;
            _manualReslovedObjects = new List<Object>();
        }
        public IIocManager IocResolver { get; private set; }
        protected TType Resolve<TType>()
        {
            return (TType)Resolve(typeof(TType));
        }
        protected TType Resolve<TType>(object args)
        {
            return (TType)Resolve(typeof(TType), args);
        }
        /// <summary>
        /// Checks registration first so an unregistered type throws with its full name; each
        /// resolved object is tracked so Dispose can release it later.
        /// </summary>
        protected object Resolve(Type type, object args)
        {
            if (IocResolver == null)
                return null;
            if (IocResolver.IsRegistered(type))
            {
                var res = IocResolver.Resolve(type, args);
                _manualReslovedObjects.Add(res);
                return res;
            }
            else
            {
                throw new Exception(string.Format("类型:{0}未注册! ", type.FullName));
            }
        }
        protected object Resolve(Type type)
        {
            if (IocResolver == null)
                return null;
            if (IocResolver.IsRegistered(type))
            {
                var res = IocResolver.Resolve(type);
                _manualReslovedObjects.Add(res);
                return res;
            }
            else
            {
                throw new Exception(string.Format("类型:{0}未注册! ", type.FullName));
            }
        }
        /// <summary>
        /// The wrapper is returned without being tracked, so disposing it is left to the caller.
        /// </summary>
        protected IDisposableDependencyObjectWrapper<object> ResolveAsDisposable(Type type)
        {
            if (IocResolver == null)
                return null;
            if (IocResolver.IsRegistered(type))
            {
                return IocResolver.ResolveAsDisposable(type);
            }
            else
            {
                throw new Exception(string.Format("类型:{0}未注册! ", type.FullName));
            }
        }
        protected IDisposableDependencyObjectWrapper<TType> ResolveAsDisposable<TType>()
        {
            if (IocResolver == null)
                return null;

            if (IocResolver.IsRegistered(typeof(TType)))
            {
                return IocResolver.ResolveAsDisposable<TType>();
            }
            else
            {
                throw new Exception(string.Format("类型:{0}未注册! ", typeof(TType).FullName));
            }
        }
        bool Disposed;
        /// <summary>
        /// The finalizer passes false, so tracked objects are released only by an explicit Dispose
        /// call.
        /// </summary>
        ~Controller()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Any Dispose call after the first does nothing.
            if (Disposed)
                return;
            if (disposing)
            {
                ReleaseManualReslovedObjects();
            }
            Disposed = true;
        }

        private void ReleaseManualReslovedObjects()
        {
            if (_manualReslovedObjects == null)
                return;
            if (_manualReslovedObjects.Count <= 0)
                return;
            // Releases each tracked object through the container, then clears the list so a later
            // pass finds nothing to release.
            for (int i = 0; i < _manualReslovedObjects.Count; i++)
            {
                var res = _manualReslovedObjects[i];
                Logging.Log.Debug($"~ParamsPagerController（hashcode:{this.GetHashCode()}）的ReleaseManualReslovedObjects正在释放类型为:{res.GetType().Name}（hashcode：{res.GetHashCode()}）");
                IocResolver.Release(res);
            }
            _manualReslovedObjects.Clear();
        }
        /// <summary>
        /// 用于把 string[] 转换为某个类型的实例对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pageParams"></param>
        /// <returns></returns>
        protected T ConvertToType<T>(IDictionary<string, object> pageParams)
        {
            // Delegates to the converter given by SetObjectConverter, which must have been called
            // first, and casts the result to T.
            return (T)this.objectConverter.ConvertObjectToType(pageParams, typeof(T));
        }

        public virtual void SetPageParams(IDictionary<string, object> pageParams)
        {
        }
        /// <summary>
        /// Once PagerID is non-empty it is returned and later entities are ignored; with no creator
        /// configured PagerID stays null and null is returned.
        /// </summary>
        public virtual string InitConfigId(ConfigIdCreatorEntity entity)
        {
            if (!string.IsNullOrEmpty(PagerID))
                return PagerID;
            if (Settings.IConfigIdCreator != null)
            {
                this.PagerID = Settings.IConfigIdCreator.GenerateID(entity);
            }
            return PagerID;
        }
        public virtual void Initialize() { }

        public void Redirect(string url)
        {
            Redirect(url, false);
        }
        public void End()
        {
            ended = true;
        }

        /// <summary>
        /// Only records the URL, read back through RedirectUrl; with abort true an AbortException
        /// unwinds the caller at once.
        /// </summary>
        public void Redirect(string url, bool abort)
        {
            redirectUrl = url;
            if (abort)
            {
                throw new AbortException();
            }
        }

        internal string RedirectUrl
        {
            get { return redirectUrl; }
        }

        internal bool IsEnded
        {
            get { return ended; }
        }

        public ScriptContext Context
        {
            get { return context; }
        }

        public IDictionary<string, object> ClientParams { get; private set; }
        /// <summary>
        /// Creates ClientParams on first use and overwrites an existing key; with isServerContext
        /// true the value is also written into the ScriptContext, which must then be set.
        /// </summary>
        public IDictionary<string, object> AddClientContext(string key, object value, bool isServerContext = true)
        {
            if (ClientParams == null)
            {
                ClientParams = new Dictionary<string, object>();
            }
            ClientParams[key] = value;
            if (isServerContext)
            {
                Context[key] = value;
            }

            return ClientParams;
        }

        public HttpContext HttpContext
        {
            get
            {
                // Prefers the script context's HttpContext, then a previously cached one, then
                // HttpContext.Current, and throws only when none is available.
                if (context != null)
                {
                    httpContext = context.HttpContext;
                }
                if (httpContext == null)
                {
                    httpContext = HttpContext.Current;
                }
                if (httpContext == null)
                {
                    throw new InvalidOperationException("找不到 HttpContext");
                }
                return httpContext;
            }
        }

        public HttpRequest Request
        {
            get { return HttpContext.Request; }
        }

        public HttpSessionState Session
        {
            get { return HttpContext.Session; }
        }

        private PagerInfo GetPagerInfo(string pagerId)
        {
            return PagerExts.GetPagerInfo(Session, pagerId, true);
        }

        protected IPagerDataSource GetPagerDataSource(string pagerId)
        {
            return GetPagerInfo(pagerId).DataSource;
        }

        /// <summary>
        /// Session-backed variables scoped to the current page through GetPageVarName, so two pages
        /// can use the same name without clashing.
        /// </summary>
        public object this[string name]
        {
            get { return Session[GetPageVarName(name)]; }
            set { Session[GetPageVarName(name)] = value; }
        }

        public void RemoveVariable(string name)
        {
            Session.Remove(GetPageVarName(name));
        }

        private string GetPageVarName(string name)
        {
            string pagePath;
            if (context != null)
            {
                pagePath = context.PageInfo.WebMethodBasePath;
            }
            else
            {
                pagePath = Request.FilePath;
            }

            // The key is the path's hash in lowercase hex, an underscore, then the name; for
            // example a path hashing to 255 with name "id" gives "ff_id".
            return pagePath.GetHashCode().ToString("x", CultureInfo.InvariantCulture) + "_" + name;
        }

        public RequestParams RequestParams
        {
            get
            {
                // Built once and reused; it reads context.RequestParams, so a context must have
                // been set before first use.
                if (requestParams == null)
                {
                    requestParams = new RequestParams(Request.QueryString, this.context.RequestParams);
                }
                return requestParams;
            }
        }
    }
    /// <summary>
    /// Read-only lookup that checks the script request parameters first and falls back to the query
    /// string.
    /// </summary>
    public class RequestParams
    {
        private NameValueCollection queryString;
        private IDictionary<string, object> requestParams;

        internal RequestParams(NameValueCollection queryString, IDictionary<string, object> requestParams)
        {
            this.queryString = queryString;
            this.requestParams = requestParams;
        }

        public string this[string name]
        {
            get
            {
                // A key present in the dictionary wins even when its value is null; the value must
                // be a string or null, otherwise the cast throws.
                if (requestParams != null && requestParams.ContainsKey(name))
                {
                    return (string)requestParams[name];
                }
                return queryString[name];
            }
        }
    }
}
