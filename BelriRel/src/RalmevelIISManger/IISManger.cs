using System;
using System.Collections;
using System.DirectoryServices;

namespace RalmevelIISManger
{
    public enum returnValue
    {
        success,
        fail
    }

    /// <summary>
    /// Web sites and virtual directories of the local IIS, through its metabase (ADSI, IIS://localhost/W3SVC;
    /// IIS 7 and later need the "IIS 6 Metabase Compatibility" feature).
    /// </summary>
    public static class IISManger
    {
        private const string W3SVC = "IIS://localhost/W3SVC";

        /// <summary>The names of the web sites; empty when IIS cannot be reached.</summary>
        public static ArrayList GetAllSite()
        {
            ArrayList sites = new ArrayList();
            try
            {
                using (DirectoryEntry service = new DirectoryEntry(W3SVC))
                {
                    foreach (DirectoryEntry site in service.Children)
                    {
                        if (site.SchemaClassName == "IIsWebServer")
                        {
                            sites.Add(site.Properties["ServerComment"].Value.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DBUtility.LogHelper.Error("读取IIS站点失败:" + ex.Message);
            }
            return sites;
        }

        /// <summary>
        /// Creates the virtual directory name under the root of the site, pointing at path, as an
        /// application in its own application pool of the same name.
        /// </summary>
        public static returnValue createVirtualDirectory(string siteName, string name, string path)
        {
            try
            {
                using (DirectoryEntry root = GetSiteRoot(siteName))
                using (DirectoryEntry pools = new DirectoryEntry(W3SVC + "/AppPools"))
                {
                    DirectoryEntry pool = pools.Children.Add(name, "IIsApplicationPool");
                    pool.CommitChanges();
                    DirectoryEntry directory = root.Children.Add(name, "IIsWebVirtualDir");
                    directory.Properties["Path"].Value = path;
                    directory.Properties["AccessRead"].Value = true;
                    directory.Properties["AccessScript"].Value = true;
                    directory.Properties["AppFriendlyName"].Value = name;
                    directory.CommitChanges();
                    directory.Invoke("AppCreate3", 2, name, false);
                    directory.CommitChanges();
                }
                return returnValue.success;
            }
            catch (Exception ex)
            {
                DBUtility.LogHelper.Error("创建虚拟目录失败:" + ex.Message);
                return returnValue.fail;
            }
        }

        /// <summary>Removes the virtual directory name of the site and its application pool, where they exist.</summary>
        public static void deleteVirtualDirectory(string siteName, string name)
        {
            using (DirectoryEntry root = GetSiteRoot(siteName))
            {
                foreach (DirectoryEntry directory in root.Children)
                {
                    if (directory.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                    {
                        directory.Invoke("AppDelete");
                        directory.DeleteTree();
                        break;
                    }
                }
            }
            using (DirectoryEntry pools = new DirectoryEntry(W3SVC + "/AppPools"))
            {
                foreach (DirectoryEntry pool in pools.Children)
                {
                    if (pool.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                    {
                        pool.DeleteTree();
                        break;
                    }
                }
            }
        }

        /// <summary>The ROOT directory of the web site whose name (ServerComment) is siteName.</summary>
        private static DirectoryEntry GetSiteRoot(string siteName)
        {
            using (DirectoryEntry service = new DirectoryEntry(W3SVC))
            {
                foreach (DirectoryEntry site in service.Children)
                {
                    if (site.SchemaClassName == "IIsWebServer" && siteName.Equals(site.Properties["ServerComment"].Value.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        return new DirectoryEntry(site.Path + "/ROOT");
                    }
                }
            }
            throw new ArgumentException("IIS中没有站点:" + siteName);
        }
    }
}
