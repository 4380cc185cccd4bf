/*
 * Provides the base controller for script pages and the static setup calls made at startup.
 * Initialize records in the script context whether the page supports grid data collection, and
 * SetPageParams keeps the raw parameter dictionary. The static methods forward registration of
 * page assemblies, login pages and resource types to PageInfo, LoginPageInfo and ResourceManager.
 * HelpInfo carries help popup settings and flattens them for the client, and GetSkinFile resolves
 * a file against the user's skin or the default skin.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web.UI;
using Galbenia.Web.Utils;
using Galbenia.Web.Handlers;
using System.IO;
using Galbenia.Web.Configuration;
using Galbenia.Web.Ajax;
using System.Web.SessionState;
using Galbenia.Web.Security.Login;
using Galbenia.Web.Handlers.Exporting;
using Galbenia.Web.Common;
using System.Collections;
using Galbenia.Web.Validation;
using Galbenia.Web.DataSources;
using Galbenia.Web.Data;
using Galbenia.Web.Models;
using Galbenia.Web.UI.Controls;
using Galbenia.Web.Themes;
using Galbenia.Web.UI.Design;
using Galbenia.Web.UI.Collection;
using Galbenia.Extensions;

namespace Galbenia.Web.Script
{
    [Serializable]
    public class HelpInfo
    {
        string helpUrl = null;
        /// <summary>
        /// Defaults used when only a URL is given: a 300 by 200 popup at the default position.
        /// </summary>
        int width = 300;
        int height = 200;
        Position position = Position.Default;

        public HelpInfo()
        { }

        public HelpInfo(string helpUrl)
        {
            this.helpUrl = helpUrl;
        }

        /// <summary>
        /// Keys are camel-case names for client script, and helpUrl may be null.
        /// </summary>
        public IHashObject ToObject()
        {
            var result = new HashObject();
            result.Add("helpUrl", helpUrl);
            result.Add("width", width);
            result.Add("height", height);
            result.Add("position", position);
            return result;
        }

        public string HelpUrl
        {
            get { return this.helpUrl; }
            set { this.helpUrl = value; }
        }

        public int Width
        {
            get { return this.width; }
            set { this.width = value; }
        }

        public int Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

        public Position Position
        {
            set { this.position = value; }
            get { return this.position; }
        }
    }

    /// <summary>
    /// 页面派生类型
    /// </summary>
    public class Page : Controller, IPage
    {
        #region 字段
        protected IDictionary<string, object> bm;
        #endregion

        /// <summary>
        /// The page parameters (__Params) of the request; null when none were sent.
        /// </summary>
        protected IDictionary<string, object> ContextParams
        {
            get { return bm; }
        }

        public override void Initialize()
        {
            base.Initialize();

            // Runs after base initialization and writes the flag every time, true or false, so the
            // key is always present afterwards.
            gridDataCollection();

        }

        /// <summary>
        /// 判断是否支持GridDataCollection
        /// </summary>
        private void gridDataCollection()
        {
            if (this is IGridDataCollectionDashboard)
            {
                Context["__gridDataCollection"] = true;
            }
            else
            {
                Context["__gridDataCollection"] = false;
            }
        }

        public override void SetPageParams(IDictionary<string, object> pageParams)
        {
            // Keeps the caller's dictionary reference as it is. Page<T> overrides this and fills
            // its typed field instead.
            bm = pageParams;
        }

        /// <summary>
        /// 设置页面所在的程序集
        /// </summary>
        /// <param name="assembly"></param>
        public static void RegisterAssembly(Assembly assembly)
        {
            // Sets the root assembly that PageInfo uses for paths the configured path map doesn't
            // match.
            PageInfo.RegisterPagesAssembly(assembly);
        }

        /// <summary>
        /// 注册登录页
        /// </summary>
        /// <param name="loginPageUrl">登录页URL</param>
        /// <param name="sessionVarName">Session中存储的变量名称，需要派生自 LoginInfo</param>
        public static void RegisterLoginPage(string loginPageUrl, string sessionVarName)
        {
            LoginPageInfo.Register(loginPageUrl, sessionVarName);
        }

        /// <summary>
        /// 注册登录页
        /// </summary>
        /// <param name="loginPageUrl">登录页URL</param>
        /// <param name="sessionVarName">Session中存储的变量名称，需要派生自 LoginInfo</param>
        /// <param name="alternateLogin">是否自动重新登录的处理功能</param>
        public static void RegisterLoginPage(string loginPageUrl, string sessionVarName, IAlternateLogin alternateLogin)
        {
            LoginPageInfo.Register(loginPageUrl, sessionVarName, alternateLogin);
        }

        /// <summary>
        /// 注册登录页
        /// </summary>
        /// <param name="loginPageUrl">登录页URL</param>
        /// <param name="sessionVarName">Session中存储的变量名称，需要派生自 LoginInfo</param>
        /// <param name="alternateLogin">是否自动重新登录的处理功能</param>
        /// <param name="businessLogin">业务系统登录的处理功能</param>
        public static void RegisterLoginPage(string loginPageUrl, string sessionVarName, IAlternateLogin alternateLogin, IBusinessLogin businessLogin)
        {
            LoginPageInfo.Register(loginPageUrl, sessionVarName, alternateLogin, businessLogin);
        }

        /// <summary>
        /// 注册资源类型
        /// </summary>
        /// <param name="extension">扩展名</param>
        /// <param name="contentType">内容类型</param>
        public static void RegisterResourceType(string extension, string contentType)
        {
            ResourceManager.RegisterResourceType(extension, contentType);
        }



        /// <summary>
        /// Builds the R.axd URL with the assembly's version tag. Unlike the script resource helpers
        /// on PageInfo, it does not remap the path.
        /// </summary>
        public static string GetWebResourceUrl(string assemblyName, string path)
        {
            return PageInfo.GetAssemblyWebResourceRootPath(assemblyName, true) + path;
        }

        /// <summary>
        /// 获取样式中的文件地址
        /// </summary>
        public static string GetSkinFile(string filePath, HttpSessionState session = null)
        {
            SkinInfo info;

            // Without a session, or with an empty user skin name, the configured default skin is
            // used. Embedded skins resolve under the assembly's R.axd root and file skins under
            // the application root. An unknown skin returns the path under the application root
            // with no skin folder.
            string skinName = session == null ? "" : ThemeManager.GetUserSkinName(session);
            if (ThemeManager.TryGetSkin(string.IsNullOrEmpty(skinName) ? GalbeniaWebSection.ApplicationSettings.DefaultSkinName : skinName, out info))
            {
                if (info.IsResources)
                {
                    return Path.Combine(PageInfo.GetAssemblyWebResourceRootPath(info.GetAssemblyName(), true), info.SkinPath, filePath);
                }
                return Path.Combine(WebUtils.AppRootPath, info.SkinPath, filePath);
            }
            return Path.Combine(WebUtils.AppRootPath, filePath);
        }
    }
}
