/*
 * Stores per-request values in the logical call context and hands session setup to a registered
 * provider. InitCallContext always stores the request path and client IP. For .ajax requests whose
 * PathInfo is in a fixed ignore list, it returns at that point. Otherwise it creates a request id,
 * copies it onto the request's log item if one exists, stores it, and calls the provider's
 * Initialize. Values written with SetValue follow the logical call flow, so GetValue can read them
 * later in the same request. Until RegisterContextManager is called, no provider is initialized.
 */
using Galbenia.Web.Exceptions;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Web.SessionState;
using System.Web;
using System.Security.Principal;
using System.Runtime.Remoting.Messaging;
using System.IO;
using Galbenia.Web.Input;

namespace Galbenia.Web.Common
{
    public static class ApplicationContext
    {
        /// <summary>
        /// The ignore list is filled once here, and each entry keeps its leading slash because
        /// FilterAjaxRequest compares it with PathInfo exactly.
        /// </summary>
        static ApplicationContext()
        {
            ignoreAjax = new List<string>();
            ignoreAjax.Add("/_LogGalbeniaClientSpeed");
            ignoreAjax.Add("/GetServerStatus");
            ignoreAjax.Add("/RemoveSessionData");
        }

        private static IApplicationContext _sessionProvider;
        private static IList<string> ignoreAjax;

        public static void RegisterContextManager(IApplicationContext manager)
        {
            if (manager == null)
            {
                throw new MessageException("注册ApplicationContext管理器不能为null");
            }

            _sessionProvider = manager;
        }

        /// <summary>
        /// 初始化上下文
        /// </summary>
        internal static void InitCallContext(HttpContext context)
        {
            SetValue("_RequestUrl", context.Request.Path);
            SetValue("_RequestIP", WebUtils.GetIP());

            if (FilterAjaxRequest(context))
            {
                //如果符合提前过滤条件，则提前退出，不需判断session是否存在
                return;
            }

            // Errors from id creation, the log lookup or the provider are logged and not rethrown,
            // so the request goes on, possibly without a request id.
            try
            {
                var requestID = Script.Cuid.NewCuid();
                var logItem = LogQueue.GetLogItem(context);
                if (logItem != null)
                {
                    logItem.RequestId = requestID.ToString();
                }

                SetValue("_RequestID", requestID);

                if (_sessionProvider != null)
                {
                    _sessionProvider.Initialize(context);
                }

            }
            catch (Exception ex)
            {
                //2016-7-20 记录session出错信息
                InternalUtils.LogError("[InitCallContext]", ex, context.Request, context.Session);
            }
        }
        /// <summary>
        /// The check is a plain case-sensitive substring test, so a path that contains either
        /// marker anywhere in it counts.
        /// </summary>
        static bool isGalbeniaWebRequest(HttpContext context)
        {
            var request = context.Request;
            return request.Path.Contains("Galbenia.Web") || request.Path.Contains("_Sys/");
        }
        /// <summary>
        /// 2016-7-27 过滤掉一些特定的Ajax请求，提高性能,如 计算客户端加载时间js
        /// </summary>
        static bool FilterAjaxRequest(HttpContext context)
        {
            var request = context.Request;
            var ex = request.CurrentExecutionFilePathExtension;
            var path = request.PathInfo;
            // Only the .ajax extension is filtered. For example, PathInfo "/GetServerStatus"
            // returns true, while "/getserverstatus" returns false, because List.Contains uses
            // ordinal string equality.
            if (ex != ".ajax") return false;

            return ignoreAjax.Contains(path);
        }

        /// <summary>
        /// 设置线程全局变量
        /// </summary>
        public static void SetValue(string key, object value)
        {
            CallContext.LogicalSetData(key, value);
        }

        /// <summary>
        /// 获取线程全局变量中的内容
        /// </summary>
        public static object GetValue(string key)
        {
            return CallContext.LogicalGetData(key);
        }

        /// <summary>
        /// 获取Session中的变量内容
        /// </summary>
        public static object GetSessionValue(string key)
        {
            // The variable holds the HttpContext, not a session. When there is no current
            // HttpContext, as in work outside a request, the key is read from the logical call
            // context instead of from Session.
            var session = HttpContext.Current;
            if (session == null)
            {
                return CallContext.LogicalGetData(key);
            }

            return session.Session[key];
        }
    }
}
