/*
 * Loads assemblies and their embedded resources for the web layer, and keeps loaded assemblies in
 * a synchronized table keyed by name. GetAssembly and AddAssembly fill that table and run the
 * assembly's first AssemblyRegistrationAttribute when the assembly is added. Extension assemblies
 * are loaded by path through a ProxyObject in a separate AppDomain, and that domain is recorded so
 * UnLoadExtendAssemblyByPath can unload it. Resource helpers map a path like
 * assembly/folder/file.ext to a manifest resource name and build the R.axd URLs that serve it.
 * Load failures in the assembly methods surface as HTTP 404 errors through ThrowException.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.IO;
using Galbenia.Web.Common;
using Galbenia.Web.Script;
using System.Resources;

namespace Galbenia.Web.Utils
{
    /// <summary>
    /// 资源操作工具
    /// </summary>
    public static class ResourceUtils
    {
        /// <summary>
        /// The synchronized wrappers cover single reads and writes; updates with several steps
        /// still lock the table.
        /// </summary>
        private static readonly Hashtable assemblyCache = Hashtable.Synchronized(new Hashtable());
        /// <summary>
        /// Holds the AppDomain created for each extension assembly, keyed by file name without
        /// extension, so that unloading can find it.
        /// </summary>
        private static readonly Hashtable extendsAppDomainCache = Hashtable.Synchronized(new Hashtable());

        /// <summary>
        /// When set, AssemblyLoader replaces Assembly.Load as the way GetAssembly loads an assembly
        /// by name.
        /// </summary>
        internal static Galbenia.Web.Handlers.IAssemblyLoader AssemblyLoader {
            get;
            set;
        }

        /// <summary>
        /// 获取程序集
        /// </summary>
        /// <param name="assemblyName">程序集名称</param>
        /// <returns>程序集</returns>
        public static Assembly GetAssembly(string assemblyName)
        {
            // Double-checked lookup. The read without a lock serves the usual cached case, and the
            // second read inside the lock stops two threads from both loading and registering the
            // same assembly.
            Assembly assembly = (Assembly)assemblyCache[assemblyName];
            if (assembly == null)
            {
                try
                {
                    lock (assemblyCache)
                    {
                        assembly = (Assembly)assemblyCache[assemblyName];
                        if (assembly == null)
                        {
                            if (AssemblyLoader == null)
                            {
                                assembly = Assembly.Load(assemblyName);
                            }else {
                                assembly = AssemblyLoader.Load(assemblyName);
                            }
                            // Registration runs before the assembly enters the cache, so a failed
                            // registration leaves nothing cached and the next call tries again.
                            RegisterAssembly(assembly);
                            assemblyCache[assemblyName] = assembly;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Throw404 always throws, so a failed load ends as a 404 HttpException that
                    // carries the original error, and null is not returned.
                    ThrowException.Throw404(System.Web.HttpContext.Current, ex);
                }
            }
            return assembly;
        }

        /// <summary>
        /// 加载扩展程序集
        /// </summary>
        /// <param name="path">扩展程序集地址(不加.dll)</param>
        public static Assembly LoadExtendAssemblyByPath(string path)
        {
            // The cache key is the file name without extension, so "plugins/Foo.dll" and
            // "plugins/Foo" both use the key "Foo".
            string assemblyName = Path.GetFileNameWithoutExtension(path);
            Assembly assembly = (Assembly)assemblyCache[assemblyName];
            if (assembly == null)
            {
                try
                {
                    lock (assemblyCache)
                    {
                        lock (extendsAppDomainCache)
                        {
                            // The assembly's folder is added to the current domain's probing path
                            // as well as to the new domain's PrivateBinPath.
                            AppDomain.CurrentDomain.AppendPrivatePath(Path.GetDirectoryName(path));

                            Assembly currentAssembly = Assembly.GetExecutingAssembly();

                            //创建新的应用程序域
                            AppDomainSetup domSet = new AppDomainSetup();
                            domSet.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
                            domSet.PrivateBinPath = Path.GetDirectoryName(path);
                            // The new domain is named after the assembly and uses the same
                            // application base directory.
                            AppDomain extenalAppDomain = AppDomain.CreateDomain(assemblyName, null, domSet);

                            // ProxyObject is created inside the new domain from this assembly's
                            // code base. As a MarshalByRefObject it is reached through a proxy, so
                            // LoadAssembly runs in that domain.
                            ProxyObject proxyObject = (ProxyObject)
                                extenalAppDomain.CreateInstanceFromAndUnwrap(currentAssembly.GetName().CodeBase, typeof(ProxyObject).FullName);
                            assembly = proxyObject.LoadAssembly(path);
                            RegisterAssembly(assembly);
                            // Both tables are written while both locks are held, so the cache
                            // entry and the domain entry for a key are added together.
                            assemblyCache[assemblyName] = assembly;
                            extendsAppDomainCache[assemblyName] = extenalAppDomain;
                        }
                    }
                }
                catch (Exception ex)
                {
                    ThrowException.Throw404(System.Web.HttpContext.Current, ex);
                }
            }
            return assembly;
        }

        /// <summary>
        /// 卸载扩展程序集
        /// </summary>
        /// <param name="path">扩展程序集地址(不加.dll)</param>
        public static Assembly UnLoadExtendAssemblyByPath(string path)
        {
            string assemblyName = Path.GetFileNameWithoutExtension(path);
            // Returns the assembly that was removed, or null when the key was not cached. A cached
            // assembly with no recorded domain is only dropped from the cache.
            Assembly assembly = (Assembly)assemblyCache[assemblyName];
            if (assembly != null)
            {
                try
                {
                    lock (assemblyCache)
                    {
                        assembly = (Assembly)assemblyCache[assemblyName];
                        if (assembly != null)
                            assemblyCache.Remove(assemblyName);
                    }
                    lock (extendsAppDomainCache)
                    {
                        AppDomain extenalAppDomain = (AppDomain)extendsAppDomainCache[assemblyName];
                        if (extenalAppDomain != null)
                        {
                            // The domain is unloaded after the cache entry is removed, under a
                            // separate lock.
                            AppDomain.Unload(extenalAppDomain);
                            extendsAppDomainCache.Remove(assemblyName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ThrowException.Throw404(System.Web.HttpContext.Current, ex);
                }
            }
            return assembly;
        }

        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            AssemblyName assName = new AssemblyName(args.Name);

            string directPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "extends");
            string folderPath = Path.Combine(directPath, assName.Name);
            string assemblyPath = Path.Combine(folderPath, assName.Name + ".dll");
            Assembly assembly = Assembly.LoadFrom(assemblyPath);

            return assembly;
        }

        /// <summary>
        /// 获取当前应用程序域加载的程序集表
        /// </summary>
        internal static Hashtable AssemblyCache
        {
            get
            {
                return assemblyCache;
            }
        }

        /// <summary>
        /// 添加程序集
        /// </summary>
        /// <param name="assemblyName">程序集名称</param>
        /// <param name="assembly">程序集</param>
        internal static void AddAssembly(string assemblyName, Assembly assembly)
        {
            // Unlike GetAssembly, a name that is already present is an error, not a cache hit.
            if (assemblyCache.ContainsKey(assemblyName))
            {
                throw new Exception(string.Format("程序集“{0}”已经注册过，不能重复注册", assemblyName));
            }
            else
            {
                RegisterAssembly(assembly);
                assemblyCache[assemblyName] = assembly;
            }
        }

        private static void RegisterAssembly(Assembly assembly)
        {
            // Only the first matching attribute is registered, and inherited attributes are not
            // looked at.
            AssemblyRegistrationAttribute[] regAttributes =
                 (AssemblyRegistrationAttribute[])assembly.GetCustomAttributes(typeof(AssemblyRegistrationAttribute), false);
            if (regAttributes.Length > 0)
            {
                regAttributes[0].Register();
            }
        }

        /// <summary>
        /// Preloads only when &lt;name&gt;.dll is in the same folder as the assembly that holds
        /// ResourceHandler; other names are skipped without error. After loading, it reads the
        /// assembly's modification time through InternalUtils.
        /// </summary>
        internal static void PreloadAssembly(string assemblyName)
        {
            //判断assemblyName是不是当前程序集所在目录中的程序集的话才进行预加载
            Assembly current = typeof(Galbenia.Web.Handlers.ResourceHandler).Assembly;
            string selfPath = new Uri(current.GetName().CodeBase).LocalPath;
            string dir = Path.GetDirectoryName(selfPath);
            string assPath = Path.Combine(dir, assemblyName + ".dll");
            if (File.Exists(assPath))
            {
                Assembly assembly = GetAssembly(assemblyName);
                InternalUtils.GetAssemblyModifiedTime(assembly);
            }
        }

        /// <summary>
        /// 获取程序集资源的网络虚拟路径
        /// </summary>
        /// <param name="assemblyName">程序集名称</param>
        /// <param name="useVersionTag">是否使用版本标记(一般在开发调试时应用，避免客户端缓存)</param>
        /// <returns>网络虚拟路径</returns>
        public static string GetAssemblyWebResourceRootPath(string assemblyName, bool useVersionTag)
        {
            // With useVersionTag the query part becomes "v=<tag>&r=<name>/", otherwise just
            // "<name>/". The tag comes from the assembly's modification time, so the URL changes
            // whenever that tag changes.
            return string.Format("{0}R.axd?{1}/", WebUtils.AppRootPath, useVersionTag ? GetAssemblyResourceTag(assemblyName) : assemblyName);
        }

        /// <summary>
        /// 获取程序集资源的版本标记
        /// </summary>
        /// <param name="assemblyName">程序集名称</param>
        /// <returns>版本标记</returns>
        internal static string GetAssemblyResourceTag(string assemblyName)
        {
            return "v=" + GetAssemblyVersionTag(assemblyName) + "&r=" + assemblyName;
        }

        internal static int GetAssemblyVersionTag(string assemblyName)
        {
            DateTime modifiedTime = InternalUtils.GetAssemblyModifiedTime(GetAssembly(assemblyName));
            return InternalUtils.GetVersionTag(modifiedTime);
        }

        /// <summary>
        /// 加载程序集资源
        /// </summary>
        /// <param name="assembly">资源所属程序集</param>
        /// <param name="resourcePath">资源路径</param>
        /// <returns>资源内容流</returns>
        public static Stream LoadResourceStream(Assembly assembly, string resourcePath)
        {
            //路径必须全部是/转换成.的形式才能获取资源
            resourcePath = resourcePath.Replace("/", ".");
            // Manifest resource names use dots, so "Asm/Folder/a.js" is looked up as
            // "Asm.Folder.a.js". A missing resource returns null here.
            return assembly.GetManifestResourceStream(resourcePath);
        }

        /// <summary>
        /// 加载资源内容的流
        /// </summary>
        /// <param name="resourcePath"></param>
        /// <returns></returns>
        public static Stream LoadResourceStream(string resourcePath) {
            string errMessage = string.Format("资源“{0}”不存在", resourcePath);
            //Handler资源
            string assemblyName = null;
            // The text before the first '/' is the assembly name. A path with no '/', or one that
            // starts with '/', throws MissingManifestResourceException.
            int seperatorIndex = resourcePath.IndexOf('/');
            if (seperatorIndex > 0) {
                assemblyName = resourcePath.Substring(0, seperatorIndex);
            } else {
                throw new MissingManifestResourceException(errMessage);
            }
            Assembly assembly;
            try {
                // This overload calls Assembly.Load directly and skips the cache and
                // AssemblyLoader. A load failure and a missing resource both become
                // MissingManifestResourceException.
                assembly = Assembly.Load(assemblyName);
            } catch (Exception ex) {
                throw new MissingManifestResourceException(errMessage, ex);
            }
            Stream resourceStream = LoadResourceStream(assembly,resourcePath);
            if (resourceStream == null) {
                throw new MissingManifestResourceException(errMessage);
            }
            return resourceStream;
        }

        /// <summary>
        /// 加载资源内容的文本
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string LoadResourceText(Url url) {
            return LoadResourceText(url.LocalPath);
        }

        /// <summary>
        /// 加载资源内容的文本
        /// </summary>
        /// <param name="resourcePath">Carpa格式化资源路径: assemblyName/NamespaceOfVirtualPath/VirtualFileName.Extension</param>
        /// <returns></returns>
        public static string LoadResourceText(string resourcePath)
        {
            Stream stream = LoadResourceStream(resourcePath);
            // The text is decoded by StreamReader's default encoding handling, which reads UTF-8
            // unless a byte order mark says otherwise.
            using (stream) {
                StreamReader rd = new System.IO.StreamReader(stream);
                return rd.ReadToEnd();
            }
        }
    }

    /// <summary>
    /// Runs Assembly.LoadFrom inside the AppDomain where the instance was created. Because it
    /// derives from MarshalByRefObject, calls from another domain reach it through a proxy.
    /// </summary>
    class ProxyObject : System.MarshalByRefObject
    {
        public Assembly LoadAssembly(string path)
        {
            return Assembly.LoadFrom(path);
        }
    }
}
