/*
 * Describes the section's child elements through static ConfigurationProperty descriptors.
 * ApplicationSettings reads the section once in its static constructor and copies the values into
 * static fields, applying fallbacks where needed. Read-only static properties then serve those
 * fields, so later callers never touch the configuration system. Along the way, path map entries
 * are normalised, a built-in _Sys entry is added, and the css attribute is split into a list.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Web.Configuration;

namespace Galbenia.Web.Configuration
{
    /// <summary>
    /// Root section read under the name "galbenia.web"; it holds the resource handler, pages,
    /// assemblies, path map and panel styles.
    /// </summary>
    public sealed class GalbeniaWebSection : ConfigurationSection
    {
        private static readonly ConfigurationProperty _propResourceHandler = new ConfigurationProperty(
            "resourceHandler",
            typeof(ResourceHandlerSection));

        private static readonly ConfigurationProperty _propPages = new ConfigurationProperty(
            "pages",
            typeof(Pages));

        private static readonly ConfigurationProperty _propAssemblies = new ConfigurationProperty(
            "assemblies",
            typeof(AssemblyCollection),
            null,
            ConfigurationPropertyOptions.IsDefaultCollection);

        private static readonly ConfigurationProperty _propPathMap = new ConfigurationProperty(
            "pathMap",
            typeof(PathCollection),
            null,
            ConfigurationPropertyOptions.IsDefaultCollection);

        private static readonly ConfigurationProperty _propPanelStyles= new ConfigurationProperty(
            "panelStyles",
            typeof(PanelStyleCollection),
            null,
            ConfigurationPropertyOptions.IsDefaultCollection);

        /// <summary>
        /// Must stay below the descriptor fields. Static initializers run in textual order, so
        /// moving this line up would fill the collection with nulls.
        /// </summary>
        private static ConfigurationPropertyCollection _properties = BuildProperties();

        private static ConfigurationPropertyCollection BuildProperties()
        {
            return new ConfigurationPropertyCollection
            {
                _propResourceHandler,
                _propPages,
                _propAssemblies,
                _propPathMap,
                _propPanelStyles
            };
        }

        /// <summary>
        /// Because this collection is returned, the runtime parses the section from these
        /// descriptors rather than from the attributes on the properties below.
        /// </summary>
        protected override ConfigurationPropertyCollection Properties
        {
            get { return _properties; }
        }

        [ConfigurationProperty("resourceHandler")]
        public ResourceHandlerSection ResourceHandler
        {
            get
            {
                // An element-typed property yields an element with default values when it is
                // absent from the file. ApplicationSettings relies on this when it reads
                // section.Pages and section.ResourceHandler without null checks.
                return (ResourceHandlerSection)this[_propResourceHandler];
            }
        }

        [ConfigurationProperty("pages")]
        public Pages Pages
        {
            get
            {
                return (Pages)this[_propPages];
            }
        }

        [ConfigurationProperty("assemblies")]
        public AssemblyCollection Assemblies
        {
            get
            {
                return (AssemblyCollection)this[_propAssemblies];
            }
        }

        [ConfigurationProperty("pathMap")]
        public PathCollection PathMap
        {
            get
            {
                return (PathCollection)this[_propPathMap];
            }
        }

        [ConfigurationProperty("_propPanelStyles")]
        public PanelStyleCollection PanelStyles
        {
            get
            {
                return (PanelStyleCollection)this[_propPanelStyles];
            }
        }

        #region ApplicationSettings

        public static class ApplicationSettings
        {
            /// <summary>
            /// Runs once, on first use of any ApplicationSettings member. When the section is not
            /// registered, every field keeps its initializer: compression is on, encoding is utf-8,
            /// skin names are null, and PathMap, AssemblyResourcePaths and AdditionalCssList are
            /// null.
            /// </summary>
            static ApplicationSettings()
            {
                GalbeniaWebSection section = Section;
                if (section != null)
                {
                    enableDebugJs = section.Pages.EnableDebugJs;
                    webUnit = section.Pages.WebUnit;
                    pagesAssembly = section.Pages.Assembly;

                    defaultSkinName = section.Pages.DefaultSkinName;
                    // Null or empty skin and encoding names fall back to fixed values. With a
                    // section present, these three properties are therefore never null or empty.
                    if (string.IsNullOrEmpty(defaultSkinName))
                    {
                        defaultSkinName = "liquidSky";
                    }
                    defaultEncodingName = section.Pages.DefaultEncodingName;
                    if (string.IsNullOrEmpty(defaultEncodingName))
                    {
                        defaultEncodingName = "utf-8";
                    }
                    defaultV5SkinName = section.Pages.DefaultV5SkinName;
                    if (string.IsNullOrEmpty(defaultV5SkinName))
                    {
                        defaultV5SkinName = "DarkGreen";
                    }
                    foreach (AssemblyInfo info in section.Assemblies)
                    {
                        // Created lazily, so AssemblyResourcePaths stays null when no assemblies
                        // are listed. A repeated Assembly value overwrites the earlier resource
                        // path.
                        if (assemblyResourcePaths == null)
                        {
                            assemblyResourcePaths = new System.Collections.Hashtable();
                        }
                        assemblyResourcePaths[info.Assembly] = info.ResourcePath;
                    }
                    enableCompression = section.ResourceHandler.EnableCompression;

                    // Unlike the assembly table, this one is always created when the section
                    // exists, so it holds at least the _Sys entry.
                    pathMap = new System.Collections.Hashtable();
                    foreach (PathInfo info in section.PathMap)
                    {
                        string path = info.Name;
                        string assembly = info.Assembly;
                        // Entries without an assembly are dropped, and a single leading slash is
                        // removed. For example, "/Reports" is stored as "Reports", while "//x"
                        // becomes "/x".
                        if (!string.IsNullOrEmpty(assembly))
                        {
                            if (path.StartsWith("/"))
                            {
                                path = path.Substring(1);
                            }
                            pathMap[path] = assembly;
                        }
                    }
                    // Set after the loop, so it replaces any configured _Sys entry.
                    pathMap["_Sys"] = "Galbenia.Web";
                    string additionalCss = section.Pages.Css;
                    if (!string.IsNullOrEmpty(additionalCss))
                    {
                        // Only the whole string is trimmed, not each piece, so "a.css, b.css"
                        // yields "a.css" and " b.css". Empty pieces from ",," or a trailing comma
                        // are skipped, and the list stays null if no piece remains.
                        foreach (string item in additionalCss.Trim().Split(','))
                        {
                            if (!string.IsNullOrEmpty(item))
                            {
                                if (additionalCssList == null)
                                {
                                    additionalCssList = new List<string>();
                                }
                                additionalCssList.Add(item);
                            }
                        }
                    }
                }
            }

            internal static GalbeniaWebSection Section
            {
                get
                {
                    // Looked up by name each time this getter runs; the result is null when no
                    // section of that name exists.
                    return (GalbeniaWebSection)WebConfigurationManager.GetSection("galbenia.web");
                }
            }

            #region ResourceHandler
            public static bool EnableCompression
            {
                get
                {
                    return enableCompression;
                }
            }
            #endregion ResourceHandler

            #region Pages
            public static bool EnableDebugJs
            {
                get { return enableDebugJs; }
            }

            public static bool IsWebUnitAssembly
            {
                get { return webUnit; }
            }

            public static string PagesAssembly
            {
                get { return pagesAssembly; }
            }

            public static string DefaultSkinName
            {
                get { return defaultSkinName; }
            }

            public static string DefaultEncodingName
            {
                get { return defaultEncodingName; }
            }

            public static string DefaultV5SkinName
            {
                get { return defaultV5SkinName; }
            }
            #endregion Pages

            #region Assemblies
            public static System.Collections.Hashtable AssemblyResourcePaths
            {
                get
                {
                    return assemblyResourcePaths;
                }
            }
            #endregion Assemblies

            #region PathMap
            public static System.Collections.Hashtable PathMap
            {
                get
                {
                    return pathMap;
                }
            }
            #endregion PathMap

            #region AdditionalCssList

            public static IList<string> AdditionalCssList
            {
                get
                {
                    return additionalCssList;
                }
            }


            #endregion

            /// <summary>
            /// Static field initializers run before the static constructor body, so any value the
            /// constructor assigns replaces these.
            /// </summary>
            static private string pagesAssembly = null;
            static private System.Collections.Hashtable assemblyResourcePaths = null;
            static private System.Collections.Hashtable pathMap = null;
            static private bool enableCompression = true;
            static private bool enableDebugJs = false;
            static private bool webUnit = false;
            static private IList<string> additionalCssList = null;

            static private string defaultSkinName = null;
            static private string defaultEncodingName = "utf-8";
            static private string defaultV5SkinName = null;
        }

        #endregion ApplicationSettings
    }
}
