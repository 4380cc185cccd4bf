/*
 * Prepares and upgrades the SQL Server side of an installation and builds a machine identifier
 * used for registration. The database methods send SQL built by string concatenation to the static
 * DbHelperSQL. That SQL covers existence checks against sysobjects, syscolumns and sysdatabases,
 * guarded CREATE TABLE batches, and column, index and default changes sent with an edition name.
 * CreateSqlProcedure runs .sql script files and retries the ones that fail, rewriting their text
 * type to what GetSQLServerProductVersion reports. The identifier path runs GetZhuCeinfo, then
 * GetProductPCMACaddress, then GetPCMACaddress. GetPCMACaddress either parses getmac output or
 * falls back to the registry GUID and PCI adapter addresses read by GetOldPCMACaddress, and the
 * result is sent to a SOAP service whose reply yields a user name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Xml;
using Microsoft.Win32;
using DBUtility;


namespace WELRENIX
{
    /// <summary>
    /// Holds no per-call state: the only instance field is the des helper used for the registration
    /// code, and every database call goes through static DbHelperSQL methods.
    /// </summary>
    public class Install
    {
        #region 公用属性
        /// <summary>
        /// 当前操作的版本
        /// </summary>
        public static string VersionValidation = string.Empty;

        /// <summary>
        /// 旧版本
        /// </summary>
        public static string VersionOld = string.Empty;
        #endregion

        /// <summary>
        /// Used only by GetZhuCeinfo, to turn the hardware string into the codenumber value sent to
        /// the web service.
        /// </summary>
        private DESEncrypt des = new DESEncrypt();
        #region 创建数据库

        /// <summary>
        /// 判断是否全新安装
        /// </summary>
        /// <returns></returns>
        public bool IsNew()
        {
            // Returns false only when DbHelperSQL.sqltonametext gives back the string "-1" for
            // this count query against Belrator_User; every other result, whatever the count,
            // returns true.
            string sql2014 = "Select Count(*) From sysobjects where name='Belrator_User'";
            if (DbHelperSQL.sqltonametext(sql2014, 0) != "-1")
                return true;

            return false;

        }
        #endregion

        #region 优化单据日志、图片名称、执行存储过程

        /// <summary>
        /// 根据SQLSERVER数据库版本获取text类型
        /// </summary>
        /// <returns>text类型</returns>
        public string GetSQLServerProductVersion()
        {
            // Picks the column type that script text is rewritten to in CreateSqlProcedure. It
            // starts from VARCHAR(8000), which also stands when the query returns no row, and
            // switches to VARCHAR(MAX) for any ProductVersion not starting with "8.00", the SQL
            // Server 2000 line, which has no MAX types.
            StringBuilder str = new StringBuilder();
            string DBVersion = string.Empty;
            string filedType = "VARCHAR(8000)";
            str.Append(" SELECT SERVERPROPERTY('ProductVersion') AS ProductVersion ");
            DataTable dt = DbHelperSQL.Query(str.ToString()).Tables[0];
            if (dt.Rows.Count > 0)
            {
                // Examples: "8.00.2039" keeps VARCHAR(8000), while "10.50.1600.1" or
                // "9.00.5000.00" give VARCHAR(MAX). Only the prefix is tested, so any version
                // string beginning with "8.00" counts as the old line.
                if (dt.Rows[0]["ProductVersion"].ToString().StartsWith("8.00"))
                {
                    filedType = "VARCHAR(8000)";
                }
                else
                {
                    //VARCHAR MAX 支持超过 8000 字节的数据
                    filedType = "VARCHAR(MAX)";
                }
            }
            return filedType;
        }

        /// <summary>
        /// 优化ERP数据库日志容量
        /// </summary>
        public void EditDataBaseLogModel()
        {
            // Switches the RalmevelSystemData database to the SIMPLE recovery model, under which
            // SQL Server truncates the transaction log at checkpoints instead of keeping it until
            // a log backup. The database name is fixed here, not taken from a parameter.
            DbHelperSQL.ExecuteSqltestNew("ALTER DATABASE RalmevelSystemData SET RECOVERY SIMPLE;");
        }
        #endregion

        #region 数据库或单据是否已经存在
        /// <summary>
        /// 判断数据表是否存在
        /// </summary>
        /// <param name="tablename">表名</param>
        /// <param name="astablename">别名</param>
        /// <param name="columns">列名</param>
        /// <param name="ascolumns">别名</param>
        /// <returns></returns>
        public string isCollData(string tablename, string astablename, string columns, string ascolumns)
        {
            // Two modes. With both a table and a column name, it looks the column up in syscolumns
            // and returns a select-list fragment; otherwise it only checks sysobjects for the
            // table and returns its name or "". The names go straight into the SQL text, so they
            // must not contain quote characters.
            if (!string.IsNullOrEmpty(columns) && !string.IsNullOrEmpty(tablename))
            {
                ///判断列是否存在
                DataSet ds = DbHelperSQL.Query("select name  from syscolumns  where id=object_id('" + tablename + "') and name='" + columns + "'");
                // Column present: returns "alias.column as output," with a trailing comma for
                // building a select list. Example: ("Belrator_User", "u", "Name", "UserName")
                // gives "u.Name as UserName,".
                if (ds.Tables[0].Rows.Count > 0)
                {
                    return astablename + "." + columns + " as " + ascolumns + ",";
                }

                else
                {
                    // Column missing: with no aliases at all there is nothing to project, so ""
                    // comes back. Otherwise an empty string literal takes the column's place under
                    // the output alias, e.g. " '' as UserName,", so a query built from these
                    // fragments has the same columns whether or not the column exists.
                    if (string.IsNullOrEmpty(ascolumns) && string.IsNullOrEmpty(astablename))
                    {
                        return "";
                    }
                    else
                    {
                        return " '' as " + ascolumns + ",";
                    }

                }

            }
            else
            {

                // Reached when columns or tablename is empty. With an empty tablename,
                // OBJECT_ID('') matches nothing, so the result is "". Any object type of that name
                // counts, not only a table.
                if (DbHelperSQL.Query("SELECT * FROM sysobjects WHERE id=OBJECT_ID('" + tablename + "')").Tables[0].Rows.Count > 0)
                {
                    return tablename;
                }
                else
                {
                    return "";
                }
            }

        }
        /// <summary>
        /// 判断数据表是否存在
        /// </summary>
        /// <param name="tablename">表名</param>
        /// <param name="columns">列名</param>
        /// <returns></returns>
        public bool isCollData(string tablename, string columns)
        {
            // Calls the four-argument form with empty aliases. A missing column then yields "" and
            // false, while a present column yields the non-empty fragment ".column as ," and true.
            // With columns empty, this becomes a plain object-existence check.
            if (string.IsNullOrEmpty(this.isCollData(tablename, "", columns, "")))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 判断数据表是否存在
        /// </summary>
        /// <param name="tablename">表名</param>
        /// <returns></returns>
        public bool isTable(string tablename)
        {

            // Passes an empty column name, which sends isCollData to its sysobjects branch: true
            // when an object of this name exists in the connection's database.
            return isCollData(tablename, "");
        }

        /// <summary>
        /// Reads the SqlProcedureVer and SqlProcedureEdition settings from Belrator_Sysdata as up
        /// to two TypeName/TypeValues rows, one per setting present. UNION ALL without ORDER BY
        /// fixes no row order, so callers should match rows by TypeName.
        /// </summary>
        public DataTable GetSqlProcedure_SerEdition()
        {
            DataTable dt = new DataTable();
            dt.Clear();
            return DbHelperSQL.sql_table(string.Format(@" SELECT TOP 1 TypeName,TypeValues From Belrator_Sysdata Where TypeName='SqlProcedureVer'  
                                      UNION ALL
                                      SELECT TOP 1 TypeName,TypeValues From Belrator_Sysdata Where TypeName='SqlProcedureEdition' "), dt);

        }




        /// <summary>
        /// 判断数据库是否存在
        /// </summary>
        /// <returns></returns>
        public bool IsOpen()
        {
            // Same "-1" test as IsNew, here on sysdatabases for master. master exists on every SQL
            // Server instance, so the answer depends on what sqltonametext returns for this query,
            // not on the data.
            string sql2014 = "Select name From sysdatabases where name='master'";
            if (DbHelperSQL.sqltonametext(sql2014, 0) != "-1")
                return true;

            return false;
        }

        /// <summary>
        /// SQLSERVER版本验证（Express 版本号不大于539的 不可使用；数据库兼容等级大于539版的可使用）
        /// </summary>
        /// <returns>true成功；false失败</returns>
        public bool SQLServerVersionVerification()
        {
            bool isTrue = false;
            DataTable dt = new DataTable();
            // DATABASEPROPERTYEX(...,'version') returns master's internal database version number,
            // not the product version string that GetSQLServerProductVersion reads; this query
            // goes through Querytest rather than Query.
            dt = DbHelperSQL.Querytest(" SELECT DATABASEPROPERTYEX('master','version') [version]").Tables[0];
            // The threshold is strict: a version of 611 or 655 passes, 539 itself fails, and a
            // result with no rows fails.
            if (dt.Rows.Count > 0 && Convert.ToInt32(dt.Rows[0]["version"]) > 539)
            {
                isTrue = true;
            }
            return isTrue;
        }
        #endregion
        /// <summary>
        /// 检测网络
        /// </summary>
        public string isping()
        {
            // Supplies the base address that GetZhuCeinfo puts in front of the service path; which
            // address comes back is decided by PublicTools.GetLoopUrl from the two PublicTools
            // values.
            return PublicTools.GetLoopUrl(PublicTools.wltzcurl1, PublicTools.wltzcurl2);
        }
        /// <summary>
        /// Looks up a registered user name for this machine. The hardware string from
        /// GetProductPCMACaddress is passed through des.MD5Encrypt and sent as codenumber to
        /// GetOldCodeNumber on MD5Decrypt.asmx; a reply reading "ZCMD:name" yields "name". Any
        /// other reply, and any exception from the call or the parsing, leaves the result "".
        /// </summary>
        public string GetZhuCeinfo(string virtualname)
        {
            string username = "";
            try
            {

                Hashtable hs = new Hashtable();

                // The whole hardware string is sent, including the comma and virtual name that
                // GetPCMACaddress appends on its getmac path, so the same machine gives a
                // different code for each virtual name.
                hs.Add("codenumber", des.MD5Encrypt(GetProductPCMACaddress(virtualname).ToString().Trim(), "KEY_HERE"));
                // isping() runs on every lookup, so the service base address is resolved again
                // each time.
                XmlDocument xmlinfo = DBUtility.LineWay.QuerySoapWebService("" + isping() + "/MD5Decrypt.asmx", "GetOldCodeNumber", hs);
                XmlNodeList nodes = xmlinfo.DocumentElement.ChildNodes;
                string ZNname = string.Empty;
                foreach (XmlNode node in nodes)
                {
                    // The inner texts of all child elements of the reply are joined with no
                    // separator before splitting, so children "ZCMD:" and "user01" read as
                    // "ZCMD:user01".
                    ZNname += node.InnerText;
                }
                string[] ZNnlist = ZNname.Split(':');

                // Only the first two colon-separated parts matter: "ZCMD:user01:x" still gives
                // "user01". A reply of "ZCMD" with no colon makes ZNnlist[1] throw, and the empty
                // catch turns that into an "" result.
                if (ZNnlist[0].ToString() == "ZCMD")
                {
                    username = ZNnlist[1];
                }
            }
            catch
            {

            }



            return username;
        }







        #region 硬件信息获取 无虚拟名

        /// <summary>
        /// 获取产品的硬件信息
        /// </summary>
        public string GetProductPCMACaddress(string virtualname)
        {
            // Public entry point for the hardware string; it adds nothing to GetPCMACaddress.
            return GetPCMACaddress(virtualname);
        }


        /// <summary>
        /// Builds the hardware string. It parses MAC addresses from getmac /v when a virtual name
        /// is given, or when GetOldPCMACaddress yields nothing, and returns them followed by a
        /// comma and the virtual name. Otherwise it returns the GetOldPCMACaddress result, which
        /// has no comma.
        /// </summary>
        public string GetPCMACaddress(string virtualname)
        {
            string Mac = "";
            // GetOldPCMACaddress runs here and again in the else branch, so on that path its
            // registry and adapter reads happen twice.
            if (!string.IsNullOrEmpty(virtualname) || string.IsNullOrEmpty(GetOldPCMACaddress()))
            {
                Process p = new Process();
                p.StartInfo = new ProcessStartInfo("getmac", "/v");
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.RedirectStandardOutput = true;
                p.Start();
                // The output is lowercased before splitting on CRLF, so MAC hex letters come out
                // lowercase on this path, while GetOldPCMACaddress reports
                // PhysicalAddress.ToString's uppercase form. The labels matched below are Chinese
                // connection names in the getmac listing; lowercasing leaves them unchanged.
                string[] MacArray = Regex.Split(p.StandardOutput.ReadToEnd().ToLower(), "\r\n");
                for (int j = 0; j < MacArray.Length; j++)
                {
                    // Every line carrying the local-connection label appends its address, so two
                    // such adapters give two 12-digit addresses run together, e.g.
                    // "001a2b3c4d5e00aa11bb22cc".
                    if (MacArray[j].Contains("本地连接"))
                    {
                        try
                        {
                            // The pattern wants six dash-joined groups, the last exactly two word
                            // characters, so "00-1a-2b-3c-4d-5e" becomes "001a2b3c4d5e". With no
                            // match, Value is "" and nothing is appended; Regex.Match reports no
                            // match that way rather than by throwing.
                            Mac += Regex.Match(MacArray[j], "\\w+\\-\\w+\\-\\w+\\-\\w+\\-\\w+\\-\\w\\w").Value.Replace("-", "");
                        }
                        catch
                        {
                        }
                    }
                    // The Ethernet label is used only while nothing has been collected, so once
                    // any line has supplied an address, later Ethernet lines are ignored.
                    // Local-connection lines are not limited that way.
                    if (string.IsNullOrEmpty(Mac) && MacArray[j].Contains("以太网"))
                    {
                        try
                        {
                            Mac += Regex.Match(MacArray[j], "\\w+\\-\\w+\\-\\w+\\-\\w+\\-\\w+\\-\\w\\w").Value.Replace("-", "");
                        }
                        catch
                        {
                        }
                    }
                }
                // The wireless label is tried in a second pass only when neither wired label
                // produced an address; every wireless line then appends.
                if (string.IsNullOrEmpty(Mac))
                {
                    for (int a = 0; a < MacArray.Length; a++)
                    {
                        if (MacArray[a].Contains("无线网络"))
                        {
                            try
                            {
                                Mac += Regex.Match(MacArray[a], "\\w+\\-\\w+\\-\\w+\\-\\w+\\-\\w+\\-\\w\\w").Value.Replace("-", "");
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                // The comma is always present on this path. With no virtual name and one adapter
                // the result is "001a2b3c4d5e,"; with no matching lines at all it is "," followed
                // by the virtual name.
                return Mac + "," + virtualname;
            }
            else
            {
                // Reached only when virtualname is empty and GetOldPCMACaddress returned a
                // non-empty string.
                return GetOldPCMACaddress();
            }




        }

        /// <summary>
        /// Builds the older form of the hardware string: the GUID value under
        /// HKCU\Software\WGUID\WID, if set, followed by the physical addresses of PCI-attached
        /// Ethernet and Wi-Fi adapters, with no separators. Any exception returns whatever had been
        /// collected up to that point.
        /// </summary>
        public string GetOldPCMACaddress()
        {
            string Mac = "";
            try
            {
                // CreateSubKey opens the key, or creates it when absent, so this read leaves an
                // empty WID key behind on a machine that never had one.
                RegistryKey MacAddressKey = Registry.CurrentUser.CreateSubKey("Software\\WGUID\\WID");
                if (MacAddressKey != null)
                {
                    // A missing or empty GUID value contributes nothing; the address part is still
                    // appended after it.
                    object obj_MacAddress = MacAddressKey.GetValue("GUID");
                    if (obj_MacAddress == null)
                        Mac = Mac ?? "";
                    else
                        if (obj_MacAddress.ToString() != "")
                            Mac += obj_MacAddress.ToString();
                }

                // Windows keeps per-adapter settings under this network class key, one subkey per
                // adapter Id, each with a Connection subkey that holds PnpInstanceID.
                string NetCardKeyStr = "SYSTEM\\CurrentControlSet\\Control\\Network\\{4D36E972-E325-11CE-BFC1-08002BE10318}\\";
                string PCIMACS = string.Empty;
                //获取当前系统PCI设备的MAC地址
                try
                {
                    NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
                    foreach (NetworkInterface adapter in adapters)
                    {
                        // Only Ethernet and IEEE 802.11 interfaces reporting a non-empty physical
                        // address are considered, which excludes loopback, tunnel and other
                        // interface types.
                        if (adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet || adapter.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)//以太网连接（也是MAC地址的通称）
                        {
                            if (adapter.GetPhysicalAddress().ToString().Length != 0)
                            {
                                string NetCardKeyNext = NetCardKeyStr + adapter.Id + "\\Connection";
                                RegistryKey CurrentNetCardKey = Registry.LocalMachine.OpenSubKey(NetCardKeyNext, false);
                                if (CurrentNetCardKey != null)
                                {
                                    // PnpInstanceID names the device's bus enumerator, such as
                                    // "PCI\VEN_..."; missing values read as "" and 0.
                                    string PnpInstanceID = CurrentNetCardKey.GetValue("PnpInstanceID", "").ToString();
                                    int MediaSubType = Convert.ToInt32(CurrentNetCardKey.GetValue("MediaSubType", 0));

                                    // IndexOf("PCI") matches anywhere in the ID, not just as the
                                    // prefix, and is case-sensitive, so adapters enumerated as
                                    // "USB\..." or "ROOT\..." are left out.
                                    if (PnpInstanceID.Length > 3 &&
                                        PnpInstanceID.IndexOf("PCI") >= 0)
                                    {
                                        // PhysicalAddress.ToString gives twelve uppercase hex
                                        // digits without separators, e.g. "001A2B3C4D5E". Two PCI
                                        // adapters append two such strings back to back, in the
                                        // order GetAllNetworkInterfaces lists them.
                                        PCIMACS += adapter.GetPhysicalAddress().ToString();
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                { }
                // Errors in the adapter scan are swallowed by the inner catch, so the registry
                // GUID part survives, and addresses found before a failure are still appended
                // here.
                Mac += PCIMACS.Replace(":", "");
            }
            catch { }
            return Mac;
        }

        #endregion


        /// <summary>
        /// Deletes a directory tree bottom-up: files are deleted and their paths written to the
        /// console, subdirectories go through a recursive call, and the emptied directory is
        /// removed last. It returns false on the first exception, by which point some entries may
        /// already be gone.
        /// </summary>
        public bool DeleteDir(string file)
        {
            try
            {
                //去除文件夹和子文件的只读属性
                //去除文件夹的只读属性
                DirectoryInfo fileInfo = new DirectoryInfo(file);
                fileInfo.Attributes = FileAttributes.Normal & FileAttributes.Directory;

                //去除文件的只读属性
                System.IO.File.SetAttributes(file, System.IO.FileAttributes.Normal);

                //判断文件夹是否还存在
                if (Directory.Exists(file))
                {
                    // GetFileSystemEntries lists both files and subdirectories; File.Exists tells
                    // them apart, since it is false for a directory path.
                    foreach (string f in Directory.GetFileSystemEntries(file))
                    {
                        // The result of each recursive call is ignored. When a subdirectory is not
                        // fully removed, its false is dropped, and the failure surfaces instead
                        // when Directory.Delete on this still non-empty parent throws into the
                        // catch.
                        if (File.Exists(f))
                        {
                            //如果有子文件删除文件
                            File.Delete(f);
                            Console.WriteLine(f);
                        }
                        else
                        {
                            //循环递归删除子文件夹
                            DeleteDir(f);
                        }
                    }

                    //删除空文件夹
                    Directory.Delete(file);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any exception anywhere in the tree ends the whole call with false rather than
                // propagating.
                return false;
            }




        }

        #region 储存过程

        /// <summary>
        /// 存储过程
        /// </summary>
        /// <param name="fsinfos">输入系统文件集合</param>
        /// <param name="count">文件集合个数</param>
        /// <param name="editName">版本名</param>
        /// <param name="LogEditionName">日志版本名</param>
        /// <returns></returns>
        public bool CreateSqlProcedure(FileSystemInfo[] fsinfos, int count, string editName, string LogEditionName)
        {
            // Runs each .sql file as a procedure or trigger script and retries the ones that fail.
            // The text type is fetched once per round and replaces every VARCHAR(8000) in the
            // scripts. count must equal the number of files in fsinfos, since it is compared with
            // the number of failures to decide whether to retry.
            string SQLServerDataTypeText = GetSQLServerProductVersion();

            List<FileSystemInfo> fsinfoList = new List<FileSystemInfo>();
            foreach (FileSystemInfo fsinfo in fsinfos)
            {
                try
                {
                    // The procedure name is the file name with the editName prefix and the last
                    // four characters (".sql") removed. For example, editName "CM" and file "CMPR_Foo.sql"
                    // give "PR_Foo". A name shorter than editName plus four throws, and the catch
                    // records that file as failed.
                    string ProcedureName = fsinfo.Name.Substring(editName.Length, fsinfo.Name.Length - 4 - editName.Length);
                    // For editions whose name contains "CM" or "GM", these two trigger scripts are
                    // skipped with continue: they are not dropped, not run and not counted as
                    // failures.
                    if (editName.Contains("CM") || editName.Contains("GM"))
                    {
                        if (ProcedureName == "TRG_Belrator_ForCalmebexBillOrderPosting"
                            || ProcedureName == "TRG_Belrator_ForCalmebexBillPosting")
                        {
                            continue;
                        }
                    }

                    // This one procedure is dropped and created through ExecuteSqltestNew, which
                    // takes no edition name; every other script goes through ExecuteSql with
                    // LogEditionName.
                    if (ProcedureName == "PR_BelratorActionServerDeviceList")
                    {
                        // Dropping first lets a script use a plain CREATE PROCEDURE on reruns. The
                        // OBJECTPROPERTY IsProcedure test means an existing trigger of the same
                        // name is not dropped by this statement.
                        DbHelperSQL.ExecuteSqltestNew(string.Format("IF EXISTS(SELECT * FROM sysobjects  WHERE id = OBJECT_ID(N'[{0}]') AND OBJECTPROPERTY(id, N'IsProcedure') = 1) BEGIN Drop procedure[dbo].[{0}]; END", ProcedureName));
                        StreamReader sr = null;
                        string strSql = "";
                        // Scripts are read as GB2312, so script files must use that encoding for
                        // their non-ASCII text to come through intact.
                        sr = new StreamReader(fsinfo.FullName, Encoding.GetEncoding("GB2312"));
                        string str = "";
                        string strT = "";
                        // Empty lines are dropped, and a line holding only spaces is kept; the
                        // rest are joined with CRLF. Example: with VARCHAR(MAX), "@s
                        // VARCHAR(8000)" becomes "@s VARCHAR(MAX)".
                        while (str != null)
                        {
                            str = sr.ReadLine();
                            if (!string.IsNullOrEmpty(str))
                            {
                                //将双方兼容的数据类型: VARCHAR(8000) 替换成正确的sql数据类型
                                str = str.Replace("VARCHAR(8000)", SQLServerDataTypeText);
                                strT = strT + str + "\r\n";
                            }
                        }
                        //将双方兼容的数据类型: VARCHAR(8000) 替换成正确的sql数据类型
                        strT = strT.Replace("VARCHAR(8000)", SQLServerDataTypeText);
                        strSql = strT.ToString();
                        sr = null;

                        if (!strSql.Trim().Equals(""))
                        {
                            // A -10 from the helper is recorded as a failure, and any other return
                            // value counts as success. A script that is empty after trimming is
                            // neither run nor recorded.
                            if (DbHelperSQL.ExecuteSqltestNew(strSql) == -10)
                            {
                                fsinfoList.Add(fsinfo);
                            }
                        }
                    }
                    else
                    {


                        DbHelperSQL.ExecuteSql(string.Format("IF EXISTS(SELECT * FROM sysobjects  WHERE id = OBJECT_ID(N'[{0}]') AND OBJECTPROPERTY(id, N'IsProcedure') = 1) BEGIN Drop procedure[dbo].[{0}]; END", ProcedureName), LogEditionName);
                        StreamReader sr = null;
                        string strSql = "";
                        sr = new StreamReader(fsinfo.FullName, Encoding.GetEncoding("GB2312"));
                        string str = "";
                        string strT = "";
                        while (str != null)
                        {
                            str = sr.ReadLine();
                            if (!string.IsNullOrEmpty(str))
                            {
                                //将双方兼容的数据类型: VARCHAR(8000) 替换成正确的sql数据类型
                                str = str.Replace("VARCHAR(8000)", SQLServerDataTypeText);
                                strT = strT + str + "\r\n";
                            }
                        }
                        //将双方兼容的数据类型: VARCHAR(8000) 替换成正确的sql数据类型
                        strT = strT.Replace("VARCHAR(8000)", SQLServerDataTypeText);
                        strSql = strT.ToString();
                        sr = null;

                        if (!strSql.Trim().Equals(""))
                        {
                            // Same -10 rule as above, here through ExecuteSql with LogEditionName.
                            if (DbHelperSQL.ExecuteSql(strSql, LogEditionName) == -10)
                            {
                                fsinfoList.Add(fsinfo);
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Any exception, such as a file name too short for the Substring above or a
                    // read error, records the file as failed so it is tried again in the next
                    // round.
                    fsinfoList.Add(fsinfo);
                    continue;
                }
            }

            // Retry rule: if some but not all files failed, the failures run again; if all failed,
            // the result is false; if none failed, it is true. Example with 10 files: 3 fail, so a
            // second round runs those 3 with count 3. If 1 fails there, a third round runs it
            // alone, and if it fails again, 1 equals count and the result is false. A script
            // needing an object created later in the same round can succeed on retry.
            if (fsinfoList.Count > 0 && fsinfoList.Count != count)
            {
                // The retry passes editName as the fourth argument, so from the second round on,
                // scripts run through ExecuteSql with editName in place of the original
                // LogEditionName.
                return this.CreateSqlProcedure(fsinfoList.ToArray(), fsinfoList.Count, editName, editName);
            }
            else if (fsinfoList.Count == count)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion

        #region 创建WltSystemData数据库结构

        /// <summary>
        /// 创建WltSystemData数据库结构
        /// </summary>
        /// <param name="virtualname"></param>
        /// <returns></returns>
        public bool CreateRalmevelSystemDataStructure(string virtualname)
        {
            // Creates the registration, account-set and server tables in the database that
            // ExecuteSqltestNew runs against. Each batch is sent separately and its result is not
            // checked, so one failing batch does not stop the rest, and the method returns true in
            // every case.
            StringBuilder sbSql = new StringBuilder();

            //Belrator_Data
            sbSql.AppendLine(" IF Not exists (SELECT 1 From dbo.sysobjects where ");
            // Each table batch is guarded by a sysobjects check with xtype 'U' (user table), so
            // rerunning leaves existing tables and their data alone; it also adds no new columns
            // to tables that already exist.
            sbSql.AppendLine(" id = object_id(N'[dbo].[Belrator_Data]') And xtype='U')");
            sbSql.AppendLine(" Begin ");
            sbSql.AppendLine(" CREATE TABLE Belrator_Data( ");
            sbSql.AppendLine(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
            sbSql.AppendLine(" [PCHardWareInfo] [nvarchar](4000) DEFAULT (''),");//默认值为“”
            sbSql.AppendLine(" [FirstStartTime] [nvarchar](3000) DEFAULT (''), ");
            sbSql.AppendLine(" [NowLoginDate] [nvarchar](1000) DEFAULT (''), ");
            sbSql.AppendLine(" [RegisterTime] [nvarchar](1000) DEFAULT (''),");
            sbSql.AppendLine(" [RegisterEndTime] [nvarchar](700) DEFAULT (''),");
            sbSql.AppendLine(" [RegisterUsercount] [nvarchar](500) DEFAULT (''),");
            sbSql.AppendLine(" [RegisterHardWareInfo] [nvarchar](4000) DEFAULT (''),");//默认值为“”
            sbSql.AppendLine(" [Type] [nvarchar](500) DEFAULT (''),");
            sbSql.AppendLine(" [RegisterType] [nvarchar](500) DEFAULT (''),");//默认值为“”
            sbSql.AppendLine(" [Virtual] [nvarchar](100) DEFAULT (''),");
            sbSql.AppendLine(" [IsStop] [nvarchar](100) DEFAULT ('')");
            sbSql.AppendLine(" );");
            sbSql.AppendLine(" end");
            DbHelperSQL.ExecuteSqltestNew(sbSql.ToString());

            //Belrator_ImieInfo
            sbSql = new StringBuilder();
            sbSql.AppendLine(" IF Not exists (SELECT 1 From dbo.sysobjects where ");
            sbSql.AppendLine(" id = object_id(N'[dbo].[Belrator_ImieInfo]') And xtype='U')");
            sbSql.AppendLine(" Begin ");
            sbSql.AppendLine(" CREATE TABLE Belrator_ImieInfo( ");
            sbSql.AppendLine(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
            sbSql.AppendLine(" [RegisterUniqueID] [nvarchar](3000) DEFAULT (''),");
            sbSql.AppendLine(" [PCHardWareInfo] [nvarchar](3000) DEFAULT (''), ");
            sbSql.AppendLine(" [Cusercode] [nvarchar](3000) DEFAULT (''),");
            sbSql.AppendLine(" [Company] [nvarchar](3000) DEFAULT (''), ");
            sbSql.AppendLine(" [Sheng] [nvarchar](3000) DEFAULT (''),");
            sbSql.AppendLine(" [Shi] [nvarchar](3000) DEFAULT (''),");
            sbSql.AppendLine(" [RegisterType] [nvarchar](600) DEFAULT (''),");//默认值为“”
            sbSql.AppendLine(" [Person] [nvarchar](3000) DEFAULT (''),");
            sbSql.AppendLine(" [Tel] [nvarchar](3000) DEFAULT (''),");
            sbSql.AppendLine(" [Usercount] [nvarchar](3000) DEFAULT (''),");
            sbSql.AppendLine(" [Payfor] [nvarchar](3000) DEFAULT (''),");
            sbSql.AppendLine(" [banben] [nvarchar](3000) DEFAULT (''),");
            sbSql.AppendLine(" [Virtual]  VARCHAR (1000) default '' ,  ");
            sbSql.AppendLine(" [IsStop] [nvarchar](3000) DEFAULT ('0')");
            sbSql.AppendLine(" );");
            sbSql.AppendLine(" end");
            DbHelperSQL.ExecuteSqltestNew(sbSql.ToString());

            //Belrator_VirtualZT
            sbSql = new StringBuilder();
            sbSql.AppendLine(" IF Not exists (SELECT 1 From dbo.sysobjects where ");
            sbSql.AppendLine(" id = object_id(N'[dbo].[Belrator_VirtualZT]') And xtype='U')");
            sbSql.AppendLine(" Begin ");
            sbSql.AppendLine(" CREATE TABLE Belrator_VirtualZT( ");
            sbSql.AppendLine(" [SqlDatatBase] [nvarchar](150) NULL,  ");
            sbSql.AppendLine(" [ZTname] [nvarchar](150) NULL,");
            sbSql.AppendLine(" [EditionName] [nvarchar](150) NULL ");
            sbSql.AppendLine(" );");
            sbSql.AppendLine(" end");
            DbHelperSQL.ExecuteSqltestNew(sbSql.ToString());

            //Belrator_ZT
            sbSql = new StringBuilder();
            sbSql.AppendLine(" IF Not exists (SELECT 1 From dbo.sysobjects where ");
            sbSql.AppendLine(" id = object_id(N'[dbo].[Belrator_ZT]') And xtype='U')");
            sbSql.AppendLine(" Begin ");
            sbSql.AppendLine(" CREATE TABLE [Belrator_ZT] (  ");
            sbSql.AppendLine(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
            sbSql.AppendLine(" [ZTCode]  VARCHAR (100) default '' ,  ");
            sbSql.AppendLine(" [ZTname] VARCHAR (100) default '' ,  ");
            sbSql.AppendLine(" [WeChatAppID] VARCHAR (200) default '' ,  ");
            sbSql.AppendLine(" [EditionType]  VARCHAR (100) default '' ,  ");
            sbSql.AppendLine(" [EditionName] VARCHAR (100) default '' ,  ");
            sbSql.AppendLine(" [ShowEditionName] VARCHAR (100) default '' ,  ");
            sbSql.AppendLine(" [SqlDatatBase]  VARCHAR (100) default '' ,  ");
            sbSql.AppendLine(" [Virtual]  VARCHAR (1000) default '' ,  ");
            sbSql.AppendLine(" [State]  VARCHAR (100) default '0' );  ");
            sbSql.AppendLine(" End ");
            DbHelperSQL.ExecuteSqltestNew(sbSql.ToString());


            //服务端连接信息表
            sbSql = new StringBuilder();
            // Older installs may have Belrator_UserPCInfo in master without a virtual column, so
            // that column is added there in place.
            sbSql.AppendLine(" if not exists(select 1 from syscolumns  where id=object_id('master.dbo.Belrator_UserPCInfo') and name='virtual') ");
            sbSql.AppendLine(" Begin  ");
            sbSql.AppendLine(" alter table master.dbo.Belrator_UserPCInfo add virtual varchar(500) default ('')");
            sbSql.AppendLine(" End  ");
            // This ALTER names master explicitly, whatever database the connection uses, and runs
            // before the local Belrator_UserPCInfo is created below.
            DbHelperSQL.ExecuteSqltestNew(sbSql.ToString());




            //Belrator_UserPCInfo
            sbSql = new StringBuilder();
            // OBJECT_ID here has no schema or type filter and resolves in the connection's
            // database, so any object named Belrator_UserPCInfo, not only a table, prevents the
            // create.
            sbSql.AppendLine(" IF NOT EXISTS (SELECT 1 FROM sysobjects WHERE id=OBJECT_ID('Belrator_UserPCInfo')) ");
            sbSql.AppendLine(" Begin ");
            sbSql.AppendLine("  CREATE TABLE [Belrator_UserPCInfo]( ");
            sbSql.AppendLine("  [SysID] VARCHAR(50) NOT NULL, ");//WoolAction数据库标识
            sbSql.AppendLine("  [Compary] VARCHAR(1000) NOT NULL, ");//WoolAction所属公司名称
            sbSql.AppendLine("  [Industry] VARCHAR(50)  NULL, ");//WoolAction所属行业
            sbSql.AppendLine("  [Area] VARCHAR(50)  NULL,  ");//WoolAction所属地区
            sbSql.AppendLine("  [Person] VARCHAR (50) NULL, ");//WoolAction现场负责人
            sbSql.AppendLine("  [Mobile] VARCHAR (50) NULL, ");//联系电话
            sbSql.AppendLine("  [PCUrl] VARCHAR(50) NULL, ");//WoolAction服务器IP
            sbSql.AppendLine("  [PCPort] VARCHAR(50) NULL, ");//WoolAction服务器端口
            sbSql.AppendLine("  [Comment] VARCHAR(500) NULL, ");//备注
            sbSql.AppendLine("  [virtual] VARCHAR(500) NULL, ");//虚拟名
            sbSql.AppendLine("  [WXSerUrl] VARCHAR(500) NULL ");//微信专属地址
            sbSql.AppendLine(" ) ");
            sbSql.AppendLine(" End ");
            DbHelperSQL.ExecuteSqltestNew(sbSql.ToString());

            // 配送单据过账分享地址表
            sbSql = new StringBuilder();
            // Unlike the other batches, this CREATE TABLE and its two indexes have no existence
            // guard. When the table already exists the batch errors, and since the result is not
            // checked, the method carries on with the tables after it.
            sbSql.AppendFormat(@"CREATE TABLE [Belrator_DispatchShareUrl](
                                            [SysID] BIGINT IDENTITY (1,1),--自增长ID
                                            [CreateTime] VARCHAR(50) DEFAULT CONVERT(VARCHAR(20),GETDATE(),120),--操作时间,yyyy-MM-dd HH:mm:ss
                                            [DBName] VARCHAR (100) DEFAULT '',--对接账套数据名
                                            [UserID] VARCHAR (100) DEFAULT '',--配送人员ID
                                            [DispatchType] VARCHAR (200) DEFAULT '',--配送单据类型枚举：Woolorder（订单单据）、Wooldraft（草稿单据）、Woolprocess（过账单据）
                                            [BillType] VARCHAR (100) DEFAULT '',--单据类型英文
                                            [BillID] VARCHAR (200) DEFAULT '',--管家婆单据ID
                                            [ShareDate] VARCHAR (100) DEFAULT '',--分享日期（链接3日有效）
                                            [InvalidDate] VARCHAR (100) DEFAULT '',--失效日期（链接3日有效）
                                            [ShareUrl] VARCHAR (500) DEFAULT '',--动态生成分享URL
                                            [Comment] VARCHAR(2000) DEFAULT ''---备注
                                            )
                                            --索引,
                                            CREATE INDEX Index_DispatchShareUrl_DBName_UserID ON Belrator_DispatchShareUrl(DBName,UserID,DispatchType,BillID);
                                            --索引,ShareUrl
                                            CREATE INDEX Index_DispatchShareUrl_ShareUrl ON Belrator_DispatchShareUrl(ShareUrl);
                                            "); 
            DbHelperSQL.ExecuteSqltestNew(sbSql.ToString());

            //ApsActive过期单据用到的
            sbSql = new StringBuilder();
            // The Ralmevel_Aps_ tables follow the Belrator_ layouts above with some columns
            // renamed (DealerUserCode, Province, City, VersionType). Ralmevel_Aps_ZT also adds
            // PassWord and has no WeChatAppID. They are built with Append, not AppendLine, so each
            // fragment keeps its own leading or trailing space to stay separated from the next.
            sbSql.Append(" IF Not exists(Select * From dbo.sysobjects where");
            sbSql.Append(" id = object_id(N'[dbo].[Ralmevel_Aps_ZT]') And xtype = 'U')");
            sbSql.Append(" Begin");
            sbSql.Append(" CREATE TABLE[Ralmevel_Aps_ZT](");
            sbSql.Append(" [Nub][int] IDENTITY(1, 1) NOT NULL,");
            sbSql.Append(" [ZTCode]  [varchar] (100) default '' ,  ");
            sbSql.Append(" [ZTname] [varchar] (100) default '' ,  ");
            sbSql.Append(" [EditionType]  [varchar] (100) default '' ,  ");
            sbSql.Append(" [EditionName] [varchar] (100) default '' ,  ");
            sbSql.Append(" [ShowEditionName] [varchar] (100) default '' ,  ");
            sbSql.Append(" [SqlDatatBase]  [varchar] (100) default '' ,  ");
            sbSql.Append(" [Virtual]  [varchar] (1000) default '' ,  ");
            sbSql.Append(" [State]  [varchar] (100) default '0',  ");
            sbSql.Append(" [PassWord]  [varchar] (100) default '' );");
            sbSql.Append(" End");
            DbHelperSQL.ExecuteSqltestNew(sbSql.ToString());

            sbSql = new StringBuilder();
            sbSql.Append(" IF Not exists(Select* From dbo.sysobjects where");
            sbSql.Append(" id = object_id(N'[dbo].[Ralmevel_Aps_Data]') And xtype = 'U')");
            sbSql.Append(" Begin");
            sbSql.Append(" CREATE TABLE Ralmevel_Aps_Data(");
            sbSql.Append(" [Num][int] IDENTITY(1, 1) NOT NULL,");
            sbSql.Append(" [PCHardWareInfo] [nvarchar](4000) DEFAULT(''),");//默认值为“”
            sbSql.Append(" [FirstStartTime][nvarchar](3000) DEFAULT(''), ");
            sbSql.Append(" [NowLoginDate][nvarchar](1000) DEFAULT(''), ");
            sbSql.Append(" [RegisterTime][nvarchar](1000) DEFAULT(''),");
            sbSql.Append(" [RegisterEndTime][nvarchar](700) DEFAULT(''),");
            sbSql.Append(" [RegisterUsercount][nvarchar](500) DEFAULT(''),");
            sbSql.Append(" [RegisterHardWareInfo][nvarchar](4000) DEFAULT(''),");//默认值为“”
            sbSql.Append(" [Type][nvarchar](500) DEFAULT(''),");
            sbSql.Append(" [RegisterType][nvarchar](500) DEFAULT(''),");//默认值为“”
            sbSql.Append(" [Virtual][nvarchar](100) DEFAULT(''),");
            sbSql.Append(" [IsStop][nvarchar](100) DEFAULT('')");
            sbSql.Append(" );");
            sbSql.Append(" end");
            DbHelperSQL.ExecuteSqltestNew(sbSql.ToString());

            //Ralmevel_Aps_ImieInfo
            sbSql = new StringBuilder();
            sbSql.Append(" IF Not exists(Select* From dbo.sysobjects where");
            sbSql.Append(" id = object_id(N'[dbo].[Ralmevel_Aps_ImieInfo]') And xtype = 'U')");
            sbSql.Append(" Begin");
            sbSql.Append(" CREATE TABLE[Ralmevel_Aps_ImieInfo](");
            sbSql.Append(" [Num][int] IDENTITY(1, 1) NOT NULL,");
            sbSql.Append(" [RegisterUniqueID] [nvarchar](3000) DEFAULT(''),");
            sbSql.Append(" [PCHardWareInfo][nvarchar](3000) DEFAULT(''), ");
            sbSql.Append(" [DealerUserCode][nvarchar](3000) DEFAULT(''),");
            sbSql.Append(" [Company][nvarchar](3000) DEFAULT(''), ");
            sbSql.Append(" [Province][nvarchar](3000) DEFAULT(''),");
            sbSql.Append(" [City][nvarchar](3000) DEFAULT(''),");
            sbSql.Append(" [RegisterType][nvarchar](600) DEFAULT(''), ");//默认值为“”
            sbSql.Append(" [Person][nvarchar](3000) DEFAULT(''), ");
            sbSql.Append(" [Tel][nvarchar](3000) DEFAULT(''), ");
            sbSql.Append(" [Usercount][nvarchar](3000) DEFAULT(''),");
            sbSql.Append(" [Payfor][nvarchar](3000) DEFAULT(''), ");
            sbSql.Append(" [VersionType][nvarchar](3000) DEFAULT(''), ");
            sbSql.Append(" [Virtual][varchar](1000) default '' ,");
            sbSql.Append(" [IsStop] [nvarchar](3000) DEFAULT('0')");
            sbSql.Append(" );");
            sbSql.Append(" END");
            DbHelperSQL.ExecuteSqltestNew(sbSql.ToString());

            //Ralmevel_Aps_IIS_List
            sbSql = new StringBuilder();
            sbSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
            sbSql.Append(" id = object_id(N'[dbo].[Ralmevel_Aps_IIS_List]') And xtype='U')");
            sbSql.Append(" Begin ");
            sbSql.Append(" CREATE TABLE [Ralmevel_Aps_IIS_List] (  ");
            sbSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
            sbSql.Append(" [ServerIP] [nvarchar](3000) DEFAULT (''),");
            sbSql.Append(" [Path] [nvarchar](3000) DEFAULT (''), ");
            sbSql.Append(" [CompanyName] [nvarchar](3000) DEFAULT (''),");
            sbSql.Append(" [SiteName]  [varchar] (1000) default '' ,  ");
            sbSql.Append(" [Virtual]  [varchar] (1000) default '' ,  ");
            sbSql.Append(" [Remark] [nvarchar](3000) DEFAULT ('') ");
            sbSql.Append(" );");
            sbSql.Append(" end");
            DbHelperSQL.ExecuteSqltestNew(sbSql.ToString());

            // true is returned without looking at any batch result.
            return true;
        }

        #endregion
        #region 添加字段(更新及检查)


        /// <summary>
        /// 更新字段默认值
        /// </summary>
        /// <param name="TableName">表名</param>
        /// <param name="ColumnName">字段名</param>
        /// <param name="DataType">数据类型</param>
        /// <param name="editionName">版本名</param>
        /// <returns></returns>
        public string UpdateColumnDefault(string TableName, string ColumnName, string DataType, string editionName)
        {
            // Sets existing NULLs in a column to a default and returns the SQL it ran. Only a
            // DataType of exactly "varchar", in any case, gets ''; every other type, including
            // NVARCHAR or "VARCHAR(50)", gets 0.
            StringBuilder str = new StringBuilder();
            string DefaultValue = "";
            if (DataType.ToUpper() == "VARCHAR")
            {
                DefaultValue = "''";
            }
            else
            {
                DefaultValue = "0";
            }
            // Example: ("Belrator_ZT", "State", "varchar", ed) runs UPDATE Belrator_ZT SET
            // State='' WHERE State IS NULL, filling rows that existed before a column was added.
            str.AppendFormat(@" 
            --增加的新字段赋默认值
            UPDATE  {0} SET {1}={2} WHERE {1} IS NULL;
            ", TableName, ColumnName, DefaultValue);
            DbHelperSQL.ExecuteSql(str.ToString(), editionName);
            return str.ToString();
        }



        /// <summary>
        /// 添加字段
        /// </summary>
        /// <param name="TableName">表名</param>
        /// <param name="ColumnName">字段名</param>
        /// <param name="DataType">数据类型</param>
        /// <param name="editionName">版本名</param>
        /// <returns></returns>
        public string AddColumn(string TableName, string ColumnName, string DataType, string Constraint, string editionName)
        {
            // Adds a column only when sysobjects and syscolumns show it missing, matching the
            // table by name alone, and returns the SQL.
            StringBuilder str = new StringBuilder();
            // The concatenated text is itself AppendFormat's format string, so a table, column,
            // type or constraint containing { or } makes AppendFormat throw FormatException.
            // Example: ("Belrator_ZT", "Remark", "VARCHAR(500)", "DEFAULT ''", ed) yields ALTER
            // TABLE Belrator_ZT ADD Remark VARCHAR(500) DEFAULT ''.
            str.AppendFormat(@"  IF Not exists (Select 1 From sysobjects a,syscolumns b where a.id=b.id and a.name='" + TableName + "' And a.xtype='U' and b.name='" + ColumnName + @"') 
                                     BEGIN 
                                         ALTER TABLE " + TableName + " ADD " + ColumnName + " " + DataType + " " + Constraint + @";
                                     END; 
                                     ");
            DbHelperSQL.ExecuteSql(str.ToString(), editionName);
            return str.ToString();
        }

        /// <summary>
        /// WoolAction数据库字段添加
        /// </summary>
        /// <param name="TableName"></param>
        /// <param name="ColumnName"></param>
        /// <param name="DataType"></param>
        /// <param name="Constraint"></param>
        /// <param name="DatabaleName"></param>
        /// <param name="editionName"></param>
        /// <returns></returns>
        public string SySAddColumn(string TableName, string ColumnName, string DataType, string Constraint, string DatabaleName, string editionName)
        {
            // Same as AddColumn, but the check and the ALTER are both qualified with DatabaleName,
            // so a column can be added in another database while the batch itself is sent with
            // editionName. Example: DatabaleName "master" checks master.dbo.sysobjects and alters
            // master.dbo.Belrator_UserPCInfo.
            StringBuilder str = new StringBuilder();
            str.AppendLine(" IF Not exists (Select 1 From " + DatabaleName + ".dbo.sysobjects a," + DatabaleName + ".dbo.syscolumns b where a.id=b.id and a.name='" + TableName + "' And a.xtype='U' and b.name='" + ColumnName + "') ");
            str.AppendLine(" BEGIN ");
            str.AppendLine("     ALTER TABLE " + DatabaleName + ".dbo." + TableName + " ADD " + ColumnName + " " + DataType + " " + Constraint + ";");
            str.AppendLine(" END; ");
            str.AppendLine("  ");
            DbHelperSQL.ExecuteSql(str.ToString(), editionName);
            return str.ToString();
        }

        /// <summary>
        /// 添加索引
        /// </summary>
        /// <param name="TableName">表名</param>
        /// <param name="ColumnName">字段名称</param>
        /// <param name="IndexName">索引名</param>
        /// <param name="editionName">版本名</param>
        /// <returns></returns>
        public string AddIndex(string TableName, string ColumnName, string IndexName, string editionName)
        {
            // Creates a nonclustered index only if sys.indexes, the SQL Server 2005 and later
            // catalog view, has none of that name on the table. ColumnName goes into the
            // parentheses verbatim, so "DBName,UserID" builds a two-column index.
            StringBuilder str = new StringBuilder();
            str.AppendLine(" IF NOT EXISTS(SELECT 1 FROM sys.indexes WHERE object_id=OBJECT_ID('" + TableName + "', N'U') and NAME='" + IndexName + "') ");
            str.AppendLine(" BEGIN ");
            str.AppendLine("     CREATE INDEX " + IndexName + " on " + TableName + "(" + ColumnName + "); ");
            str.AppendLine(" END; ");
            DbHelperSQL.ExecuteSql(str.ToString(), editionName);
            return str.ToString();
        }

        /// <summary>
        /// 删除索引
        /// </summary>
        /// <param name="TableName">表名</param>
        /// <param name="IndexName">索引名称</param>
        /// <param name="editionName">版本</param>
        /// <returns></returns>
        public string DeleteIndex(string TableName, string IndexName, string editionName)
        {
            // Counterpart of AddIndex: drops the index only when it exists, so a second call
            // changes nothing. It uses the DROP INDEX name ON table form.
            StringBuilder str = new StringBuilder();
            str.AppendLine(" IF EXISTS(SELECT 1 FROM sys.indexes WHERE object_id=OBJECT_ID('" + TableName + "', N'U') AND NAME='" + IndexName + "') ");
            str.AppendLine(" BEGIN ");
            str.AppendLine("    DROP INDEX " + IndexName + " ON " + TableName);
            str.AppendLine(" END; ");
            DbHelperSQL.ExecuteSql(str.ToString(), editionName);
            return str.ToString();

        }

        /// <summary>
        /// 修改表的列的长度
        /// </summary>
        /// <param name="TableName">表名</param>
        /// <param name="ColumnName">列名</param>
        /// <param name="ColumnNameLength">列的长度</param>
        /// <param name="editionName">版本名</param>
        /// <returns></returns>
        public string UpdateTableFiledLength(string TableName, string ColumnName, string ColumnNameLength, string editionName)
        {
            // ColumnNameLength must hold the full new type, because ALTER COLUMN needs one.
            // Example: ("Belrator_ZT", "ZTname", "VARCHAR(200)", ed) runs ALTER TABLE Belrator_ZT
            // ALTER COLUMN ZTname VARCHAR(200). Nothing happens when the column is absent.
            StringBuilder str = new StringBuilder();
            str.AppendLine(" IF EXISTS (Select 1 From sysobjects a,syscolumns b where a.id=b.id and a.name='" + TableName + "' And a.xtype='U' and b.name='" + ColumnName + "')");
            str.AppendLine(" BEGIN ");
            str.AppendLine("    ALTER TABLE " + TableName + " ALTER COLUMN  " + ColumnName + " " + ColumnNameLength);
            str.AppendLine(" END; ");
            DbHelperSQL.ExecuteSql(str.ToString(), editionName);
            return str.ToString();
        }
        #endregion


    }
}
