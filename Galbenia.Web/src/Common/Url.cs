using System;
using System.IO;
using Galbenia.Common;

namespace Galbenia.Web.Common
{
    /// <summary>
    /// Url extension methods
    /// </summary>
    public static class Url_Extensions
    {
        /// <summary>
        /// Page/Port/Control/Controller/Other Object 的当前相对目录。如果访问文件“Web/Pages/UserLogin.htm”，那么返回“Web/Pages/”。
        /// It is necessary to use extended methods to get it is to avoid causing inconsistent with the direction of the base class and subclass class library
        /// </summary>
        /// <param name="url">URL</param>
        public static Url GetContextUrl(this Url url)
        {
            // Gives the directory part with its trailing separator; for "Web/Pages/UserLogin.htm"
            // that is "Web/Pages/".
            return url.GetBaseUrl();
        }
    }

    /// <summary>
    /// URI路径
    /// - Resource://WebPages/UserLogin.aspx
    /// - File://D:/Resources/WebPages/UserLogin.aspx
    /// </summary>
    public sealed class Url
    {
        #region Fields

        /// <summary>
        /// File
        /// </summary>
        public const string UrlSchemeFile = "file";
        /// <summary>
        /// Resource
        /// </summary>
        public const string UrlSchemeResource = "cp";

        /// <summary>
        /// Http Resource separator Char
        /// </summary>
        private const char ResourceSeparatorChar = '/';

        /// <summary>
        /// The constructors set all five fields together through InitFile or InitResource.
        /// </summary>
        private UrlScheme scheme;
        private string schemeName;
        private string localPath;
        /// <summary>
        /// Resource paths use '/'; file paths use the platform directory separator, so Combine and
        /// GetBaseUrl must split on this value rather than on a fixed character.
        /// </summary>
        private char pathSeparatorChar;

        /// <summary>
        /// Path text printed after the scheme prefix; it always uses '/', even for file paths.
        /// </summary>
        private string url;

        #endregion

        #region Initial Methods

        /// <summary>
        /// 使用字符串初始化
        /// </summary>
        /// <param name="url">字符串类型的Url</param>
        public Url(string url)
        {
            // “cp://WebPages/Test/TestItem.txt”
            string schemePrefix = GetSchemePrefix(Url.UrlSchemeResource);

            if (url.StartsWith(schemePrefix))
            {
                this.InitResource(url.Substring(schemePrefix.Length));
                return;
            }

            // A string with no prefix but with a '/' is also treated as a resource; only strings
            // with no '/' fall through to the file branch.
            if (url.IndexOf(ResourceSeparatorChar) >= 0)
            {
                this.InitResource(url);
                return;
            }

            this.InitFile(url);
        }

        /// <summary>
        /// 使用类型和本地路径初始化
        /// </summary>
        /// <param name="scheme">类型</param>
        /// <param name="path">本地路径</param>
        public Url(UrlScheme scheme, string path)
        {
            // For any other UrlScheme value neither init method runs, so every field keeps its
            // default.
            switch (scheme)
            {
                case UrlScheme.File:
                    this.InitFile(path);
                    break;
                case UrlScheme.Resource:
                    this.InitResource(path);
                    break;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// 该URL的类型
        /// </summary>
        public UrlScheme Scheme
        {
            get
            {
                return this.scheme;
            }
        }

        /// <summary>
        /// 该URL的文件路径
        /// </summary>
        public string LocalPath
        {
            get
            {
                return this.localPath;
            }
        }

        #endregion

        #region Helper Methods

        private static string GetSchemePrefix(string schemeName)
        {
            return schemeName + "://";
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// 转换成字符串
        /// </summary>
        /// <returns>Url的文本表现形式</returns>
        public override string ToString()
        {
            return GetSchemePrefix(this.schemeName) + this.url;
        }

        #endregion

        #region Private Methods

        private void InitFile(string path)
        {
            this.scheme = UrlScheme.File;
            this.schemeName = UrlSchemeFile;

            // A relative path is resolved against the application domain's base directory, so
            // LocalPath is rooted for every file Url.
            this.localPath = (Path.IsPathRooted(path)) ? path : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
            this.pathSeparatorChar = System.IO.Path.DirectorySeparatorChar;
            this.url = this.localPath.Replace(Path.DirectorySeparatorChar, '/');
        }

        private void InitResource(string path)
        {
            this.scheme = UrlScheme.Resource;
            this.schemeName = UrlSchemeResource;
            this.localPath = path;
            this.pathSeparatorChar = Url.ResourceSeparatorChar;
            this.url = this.localPath;
        }

        #endregion

        #region Combine Methods

        /// <summary>
        /// 与相对地址作组合，比如与“Web/Page/a.aspx”组合并且使用相对地址“~/User/a.aspx”之后得出的结果是“Web/User/a.aspx”
        /// </summary>
        public Url Combine(string relativePath)
        {
            string path;
            if (!relativePath.StartsWith("~/"))
            {
                // The stored path is switched to platform separators so Path.Combine and
                // GetFullPath can resolve ".." segments.
                path = System.IO.Path.Combine(this.localPath.Replace(this.pathSeparatorChar, System.IO.Path.DirectorySeparatorChar), relativePath);

                path = System.IO.Path.GetFullPath(path);
                if (this.scheme != UrlScheme.File)
                {
                    // GetFullPath resolves a relative resource path against the process's current
                    // directory. Resolving a bare file name the same way gives that directory, and
                    // removing it plus one separator leaves the path relative again. Example: base
                    // "Web/Page/" with "../User/a.aspx" resolves to "<current
                    // dir>\Web\User\a.aspx" and is trimmed to "Web\User\a.aspx", which becomes
                    // "Web/User/a.aspx".
                    string fullBaseDir = Path.GetDirectoryName(Path.GetFullPath("1.2"));
                    path = path.Remove(0, fullBaseDir.Length + 1);
                }

                path = path.Replace(System.IO.Path.DirectorySeparatorChar, this.pathSeparatorChar);
            }
            else
            {
                relativePath = relativePath.Substring(2);

                if (this.scheme != UrlScheme.File)
                {
                    // Keeps only the first segment: for "Web/Page/a.aspx" the first '/' is at 3,
                    // so "~/User/a.aspx" gives "Web/User/a.aspx". With no separator the index is
                    // -1 and only the relative part remains.
                    int index = this.localPath.IndexOf(this.pathSeparatorChar);
                    path = this.localPath.Substring(0, index + 1) + relativePath;
                }
                else
                {
                    // For files "~/" is anchored at SystemInfo.AppBasePath rather than at this
                    // Url's own directory.
                    path = Path.Combine(SystemInfo.AppBasePath, relativePath);
                    path = Path.GetFullPath(path);
                }
            }

            return new Url(this.scheme, path);
        }

        /// <summary>
        /// 获取它的基地址，比如“Web/Page/SimplePage.aspx”基地址为“Web/Page/”,“cp://Web/Page/SimplePage.aspx” 对应 “cp://Web/Page/”
        /// </summary>
        public Url GetBaseUrl()
        {
            // For "Web/Page/SimplePage.aspx" the last '/' is at 8, so the result is "Web/Page/".
            // If there is no separator, pos is -1 and the path becomes empty.
            int pos = this.localPath.LastIndexOf(this.pathSeparatorChar);
            string path = this.localPath.Substring(0, pos + 1);
            return new Url(this.scheme, path);
        }

        #endregion
    }
}
