/*
 * Maps a request path to the assembly, controller and page that serve it, and builds resource URLs
 * for that page. Init strips the "~/" prefix, optionally rewrites the path through Router, and
 * uses the PathMap setting to choose an assembly from the first path segment, falling back to the
 * root assembly. The resulting names drive ControllerPath, AjaxPath and BaseUrl, so Init has to
 * run before SetController or those properties. Resource URLs point at R.axd, and unless JS
 * debugging is on, script paths are swapped for mapped binary paths from a per-assembly table
 * cached for the process.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using Galbenia.Web.Handlers;
using System.Web;
using System.Collections;
using Galbenia.Web.Configuration;
using Galbenia.Web.Utils;
using Galbenia.Web.UI;
using Galbenia.Web.Security;
using Galbenia.Web.Aspects;
using Galbenia.Web.Models;
using Galbenia.Web.Common;
using Galbenia.Web.Script.UI;
using Galbenia.Web.UI.Controls;
using System.Web.SessionState;
using Galbenia.Web.Ajax;
using Galbenia.Web.UI.Resource;
using Galbenia.Web.Themes;

namespace Galbenia.Web.Script
{
    public class PageInfo
    {
        #region 字段
        internal const string cGspx = ".gspx";
        const string cAjax = ".ajax";
        static string rootAssemblyName;

        internal static string RootPathName;
        static readonly Hashtable assemblyScriptResourceMap = Hashtable.Synchronized(new Hashtable());
        #endregion

        /// <summary>
        /// The root assembly comes from PagesAssembly or, failing that, from the PathMap entry
        /// under the empty key.
        /// </summary>
        static PageInfo()
        {
            rootAssemblyName = GalbeniaWebSection.ApplicationSettings.PagesAssembly;
            if (string.IsNullOrEmpty(rootAssemblyName))
            {
                Hashtable map = GalbeniaWebSection.ApplicationSettings.PathMap;
                if (map != null)
                    rootAssemblyName = (string)map[string.Empty];
            }
            ParseRootMap();
        }

        /// <summary>
        /// RootPathName becomes a PathMap key whose value is the root assembly, or else the
        /// assembly name itself. Hashtable order is unspecified, so if several keys qualify, any
        /// one of them may be picked.
        /// </summary>
        private static void ParseRootMap()
        {
            Hashtable map = GalbeniaWebSection.ApplicationSettings.PathMap;
            if (map == null)
                return;

            foreach (string key in map.Keys)
            {
                if (map[key].ToString() == rootAssemblyName)
                {
                    RootPathName = key;
                    return;
                }
            }

            RootPathName = rootAssemblyName;
        }


        internal ScriptRouter Router { get; set; }

        HttpContext context;
        string scriptPath;
        string baseUrl;
        string assemblyName;
        string controllerName;
        string gspxControllerName = "";
        string pageName;
        Controller controller;
        bool hasWebService;
        string rootPath;
        internal void Init(HttpContext context)
        {
            this.context = context;
            HttpRequest request = context.Request;
            // AppRelativeCurrentExecutionFilePath starts with "~/", so "~/sales/orders/list.gspx"
            // becomes "sales/orders/list.gspx".
            Init(request.AppRelativeCurrentExecutionFilePath.Substring(2));
        }

        /// <summary>
        /// Example with PathMap {"sales": "Pages.Sales"} and no Router: "sales/orders/list.gspx"
        /// gives assemblyName "Pages.Sales", rootPath "sales/", controllerName
        /// "Pages.Sales.orders.list", pageName "orders/list.gspx", and a BaseUrl ending in
        /// "sales/orders/".
        /// </summary>
        internal void Init(string scriptPath)
        {
            var useRouter = Router != null;
            var oldScriptPath = scriptPath;
            if (useRouter)
            {
                scriptPath = Router(scriptPath);
            }
            // ScriptPath keeps the routed path with its mapped prefix still attached.
            this.scriptPath = scriptPath;
            // Cleared so that an unmapped path doesn't keep the previous call's prefix.
            rootPath = null;
            assemblyName = ParsePath(ref scriptPath);
            // The controller name comes from the path before routing. This second parse also sets
            // rootPath from that path when its prefix is mapped.
            ParsePath(ref oldScriptPath);
            // Slashes become dots and the last extension is dropped, so "orders/list.gspx" yields
            // "orders.list".
            var fileName = Path.GetFileNameWithoutExtension(oldScriptPath.Replace('/', '.'));
            controllerName = assemblyName + "." + fileName;
            gspxControllerName = controllerName;

            pageName = Path.ChangeExtension(scriptPath, cGspx);
            baseUrl = WebUtils.AppRootPath + rootPath + scriptPath;
            int n = baseUrl.LastIndexOf('/');
            if (n >= 0)
                baseUrl = baseUrl.Substring(0, n + 1);
        }

        internal string ScriptPath
        {
            get { return scriptPath; }
        }

        /// <summary>
        /// Only a first segment ending at a slash at index 1 or later is looked up. A leading
        /// slash, no slash or an unknown key returns the root assembly and leaves both path and
        /// rootPath unchanged.
        /// </summary>
        internal string ParsePath(ref string path)
        {
            Hashtable map = GalbeniaWebSection.ApplicationSettings.PathMap;
            if (map != null)
            {
                int n = path.IndexOf('/');
                if (n > 0)
                {
                    string pathKey = path.Substring(0, n);
                    string assembly = (string)map[pathKey];
                    if (assembly != null)
                    {
                        path = path.Substring(n + 1);
                        rootPath = pathKey + "/";
                        return assembly;
                    }
                }
            }
            return rootAssemblyName;
        }

        internal static void RegisterPagesAssembly(Assembly assembly)
        {
            // RootPathName is not recomputed here.
            rootAssemblyName = assembly.GetName().Name;
            ResourceUtils.AddAssembly(rootAssemblyName, assembly);
        }

        internal void SetController(Controller value)
        {
            controller = value;
            if (value != null)
            {
                // The check uses AjaxPath, so the names from Init must already be set. A null
                // controller leaves the previous flag in place.
                hasWebService = WebServiceClientProxyGenerator.HasWebServiceMethod(ControllerPath + cAjax);
            }
        }
        internal void SetControllerName(string value)
        {
            // Saves the current name before replacing it, so GspxControllerName holds the name
            // that was in place just before the latest call.
            gspxControllerName = controllerName;
            controllerName = value;
        }

        #region 属性
        public static string RootAssemblyName
        {
            get { return rootAssemblyName; }
        }

        public string AssemblyName
        {
            get { return assemblyName; }
        }

        public string ControllerName
        {
            get { return controllerName; }
        }

        internal string GspxControllerName
        {
            get { return gspxControllerName; }
        }

        public string PageName
        {
            get { return pageName; }
        }

        public string PageFilename
        {
            get { return Path.GetFileName(pageName); }
        }

        public string ControllerPath
        {
            get
            {
                return assemblyName + "/" + controllerName;
            }
        }

        public string BaseUrl
        {
            get { return baseUrl; }
        }

        public Controller Controller
        {
            get { return controller; }
        }

        public bool HasController
        {
            get { return controller != null; }
        }

        internal bool HasWebService
        {
            get { return hasWebService; }
        }

        internal string AjaxPath
        {
            get { return ControllerPath + cAjax; }
        }

        internal string WebMethodBasePath
        {
            get { return WebUtils.AppRootPath + AjaxPath; }
        }
        internal string RootPath
        {
            get { return rootPath; }
        }
        #endregion

        internal string GetWebMethodPath(string methodName)
        {
            return WebMethodBasePath + "/" + methodName;
        }
        /// <summary>
        /// Example: with AppRootPath "/app/" and no version tag, assembly "Pages.Sales" yields
        /// "/app/R.axd?Pages.Sales/".
        /// </summary>
        public static string GetAssemblyWebResourceRootPath(string assemblyName, bool useVersionTag)
        {
            return string.Format("{0}R.axd?{1}/", WebUtils.AppRootPath,
                useVersionTag ? ResourceUtils.GetAssemblyResourceTag(assemblyName) : assemblyName);
        }

        /// <summary>
        /// A non-empty URL from the skin provider, looked up with "assembly/path", takes
        /// precedence. Either way the path is not remapped to a binary script.
        /// </summary>
        public string GetWebResourceUrl(string path)
        {
            //判断是否皮肤也支持自定义资源文件,优先使用皮肤里的文件
            if (ThemeManager.ISkinProvider != null)
            {
                var MYUrl = ThemeManager.ISkinProvider.GetResourceHost(string.Format("{0}/{1}", assemblyName, path));
                if (!string.IsNullOrEmpty(MYUrl))
                {
                    return MYUrl;
                }
            }
            return GetAssemblyWebResourceRootPath(assemblyName, true) + path;
        }

        public string GetGalbeniaWebResourceUrl(string path)
        {
            string assemblyName = "Galbenia.Web";
            ModifyAssemblyScriptResourcePath(assemblyName, ref path);
            return GetAssemblyWebResourceRootPath(assemblyName, true) + path;
        }
        bool IsJsDebuggingEnabled
        {
            get
            {
                return GalbeniaWebSection.ApplicationSettings.EnableDebugJs;
            }
        }
        public string GetAssemblyScriptResourceUrl(string assemblyName, string path)
        {
            return GetAssemblyScriptResourceUrl(assemblyName, path, true);
        }
        public string GetAssemblyScriptResourceUrl(string assemblyName, string path, bool useVersionTag)
        {
            ModifyAssemblyScriptResourcePath(assemblyName, ref path);
            return GetAssemblyWebResourceRootPath(assemblyName, useVersionTag) + path;
        }
        /// <summary>
        /// Each assembly's attribute table is built once under a lock and checked again inside it,
        /// so concurrent first calls build it only once; after that it is read without locking.
        /// Only an exact ScriptPath match is replaced, and when attributes repeat a ScriptPath the
        /// later one wins. With JS debugging enabled, the path is returned as given.
        /// </summary>
        internal void ModifyAssemblyScriptResourcePath(string assemblyName, ref string path)
        {
            if (!IsJsDebuggingEnabled)
            {
                Hashtable table = (Hashtable)assemblyScriptResourceMap[assemblyName];
                if (table == null)
                {
                    lock (assemblyScriptResourceMap)
                    {
                        table = (Hashtable)assemblyScriptResourceMap[assemblyName];
                        if (table == null)
                        {
                            table = new Hashtable();
                            ScriptResourceAttribute[] attrs = (ScriptResourceAttribute[])ResourceUtils.GetAssembly(assemblyName).GetCustomAttributes(typeof(ScriptResourceAttribute), false);
                            foreach (ScriptResourceAttribute attr in attrs)
                            {
                                table[attr.ScriptPath] = attr.BinaryPath;
                            }
                            assemblyScriptResourceMap[assemblyName] = table;
                        }
                    }
                }
                if (table.ContainsKey(path))
                {
                    path = (string)table[path];
                }
            }
        }

        /// <summary>
        /// Uses the assembly that Init resolved for this page.
        /// </summary>
        public string GetScriptResourceUrl(string path)
        {
            return GetAssemblyScriptResourceUrl(assemblyName, path);
        }

        public string GetScriptResourceUrl(string path, bool useVersionTag)
        {
            return GetAssemblyScriptResourceUrl(assemblyName, path, useVersionTag);
        }
    }
}
