/*
 * Builds T-SQL text by string concatenation and runs it through the DbHelperSQL helpers, with one
 * read through DbHelperSQLite. The queries read, insert, update and delete Ralmevel_Aps_ZT rows,
 * list server databases, and probe a database's system tables for version data. Every value placed
 * inside quotes first passes through SqlText. GetZTinfo returns a type code as a string, and
 * GetAutomaticExtractionCalmebexEdition takes that same code ("3", "4", "6" or "7") to choose
 * which table its version rows come from. The class has no fields, so its methods share no state
 * and need no call order.
 */
using System;
using System.Data;
using System.Text;
using DBUtility;//Please add references
using System.Data.OleDb;

namespace WELRENIX
{
    public class SetIntercalate
    {
        #region 配置中间参数
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlText(string value)
        {
            // Doubling each single quote keeps a value such as O'Neil from ending the literal
            // early: it becomes O''Neil, which SQL Server reads back as O'Neil. A null input
            // returns null, which C# concatenation turns into an empty string, so the query then
            // contains ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 根据数据库名查找数据库，返回数据库名
        /// </summary>
        /// <param name="sqldatatbase"></param>
        /// <returns></returns>
        public DataTable GetdatabseSql(string sqldatatbase)
        {
            DataTable dt_database = new DataTable();
            // TOP 1 caps the result at one row even if several State '0' rows share the database
            // name. With no ORDER BY, which of them comes back is not fixed, and an empty table
            // means no match.
            dt_database = DbHelperSQL.QuerytestNew(" select top 1 * from Ralmevel_Aps_ZT where State='0' and sqldatatbase='" + SqlText(sqldatatbase) + "'").Tables[0];
            return dt_database;
        }

        /// <summary>
        /// 根据账套名查找账套名，返回账套是否存在
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool GetezistList(string name)
        {
            bool Falg = false;
            DataTable ZT_fn = new DataTable();
            // Reads all matching rows only to count them, so two rows with the same name still
            // give true.
            ZT_fn = DbHelperSQL.QuerytestNew(" select * from Ralmevel_Aps_ZT where State='0' and ZTname='" + SqlText(name) + "'").Tables[0];
            if (ZT_fn.Rows.Count > 0)
            {
                Falg = true;
            }
            else
            {
                Falg = false;
            }
            return Falg;
        }

        /// <summary>
        /// 返回帐套管理中相应的列表数据
        /// </summary>
        /// <param name="Type">查询列，如nub、id、ZTCode、ZTname等有用到的字段</param>
        /// <param name="VirtualName">虚拟目录名</param>
        /// <param name="IsItSort">根据nub排序</param>
        /// <param name="IsIIs">是否是IIs服务器</param>
        /// <returns></returns>
        public DataTable GetAccountSetData(string Type, string VirtualName, bool IsItSort, string IsIIs)
        {
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            // Type is written straight after SELECT as the column list, without quoting. It must
            // already be valid SQL, such as "nub,ZTCode,ZTname".
            strSql.Append(" SELECT " + Type + " FROM dbo.Ralmevel_Aps_ZT ");
            strSql.Append(" WHERE 1=1 ");
            strSql.Append(" AND State='0' AND EditionType!='2' ");
            // The empty-Virtual branch needs both a null or empty VirtualName and IsIIs equal to
            // exactly "false". With VirtualName "" and IsIIs "true" or "False", the else branch
            // yields Virtual='' AND Virtual!='', which matches no row.
            if (string.IsNullOrEmpty(VirtualName) && IsIIs == "false")
            {
                strSql.Append(" AND (Virtual='' OR Virtual IS NULL) ");
            }
            else
            {
                strSql.Append(" AND Virtual='" + SqlText(VirtualName) + "' AND Virtual!='' ");
            }

            if (IsItSort)
            {
                strSql.Append(" ORDER BY Nub ");
            }

            // The bare throw rethrows the original exception with its stack trace intact, so
            // callers see the same failure they would without the try.
            try
            {
                dt = DbHelperSQL.QuerytestNew(strSql.ToString()).Tables[0];
                return dt;
            }
            catch (Exception)
            {
                throw;
            }


        }

        /// <summary>
        /// 更新业务数据库名称到Belrator_Servers表的SqlDbs字段
        /// </summary>
        /// <param name="SqlDbs"></param>
        /// <returns></returns>
        public bool UpdateBelrator_Servers(string SqlDbs)
        {
            StringBuilder strSql = new StringBuilder();
            // The IF EXISTS test on sysobjects with xtype 'U' makes the batch do nothing, instead
            // of erroring, when no Belrator_Servers user table exists.
            strSql.AppendLine(" IF exists (Select * From dbo.sysobjects where ");
            strSql.AppendLine(" id = object_id(N'[dbo].[Belrator_Servers]') And xtype='U')");
            strSql.AppendLine(" Begin ");
            // There is no WHERE clause, so every row of Belrator_Servers gets the same SqlDbs
            // value.
            strSql.AppendLine(" Update Belrator_Servers  Set SqlDbs='" + SqlText(SqlDbs) + "';");
            strSql.AppendLine(" End ");

            int id = DbHelperSQL.ExecuteSql(strSql.ToString());
            // The helper's result is compared as a row count: 0 or below gives false, and 1 or
            // more gives true.
            if (id < 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取账套类型的版本列表
        /// </summary>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public DataTable GetTypeListData(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            // The aliases rename Name to ProEdition and Comment to Commend, so callers must read
            // the result under those column names.
            strSql.Append("select Num as Num,TypeNum as TypeNum,Name as ProEdition,Edition as Edition,FullName as FullName,Deleted as Deleted,Sort as Sort,Comment as Commend ");
            strSql.Append(" FROM EditionList ");
            // A non-blank strWhere is appended after WHERE as raw SQL. A null strWhere throws at
            // Trim before any query runs.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            // This is the only query in the class sent through DbHelperSQLite.Query instead of
            // DbHelperSQL.
            return DbHelperSQLite.Query(strSql.ToString()).Tables[0];
        }

        /// <summary>
        /// 查询数据库名称
        /// </summary>
        /// <returns></returns>
        public DataTable sysdatabases()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT [name] FROM master.dbo.sysdatabases ");
            strSql.Append(" WHERE 1=1 ");
            // The NOT IN list leaves out SQL Server's system databases and a fixed set of other
            // named databases. The remaining names come back sorted by name.
            strSql.Append(" AND [name] NOT IN ( 'master', 'model', 'msdb', 'northwind', 'pubs', 'tempdb', 'RalmevelSystemData', 'SysDataDB','IndustryTradeSystem', 'RalmevelWmsSystemData', 'RalmevelDrpSysData','D9Master','GRASPFZCS') ");
            strSql.Append(" ORDER BY [name]; ");
            DataTable dt = new DataTable();
            // dt is returned after the call, so the result depends on sql_tabletext filling the
            // table it is handed.
            DbHelperSQL.sql_tabletext(strSql.ToString(), dt);
            return dt;
        }

        /// <summary>
        /// 保存帐套信息到Wlt_Aps_ZT表
        /// </summary>
        /// <param name="ZTCode"></param>
        /// <param name="ZTname"></param>
        /// <param name="EditionType"></param>
        /// <param name="EditionName"></param>
        /// <param name="ShowEditionName"></param>
        /// <param name="SqlDatatBase"></param>
        /// <param name="VirtualName"></param>
        /// <returns></returns>
        public bool AddZTinfo(string ZTCode, string ZTname, string EditionType, string EditionName, string ShowEditionName, string SqlDatatBase, string VirtualName)
        {
            bool flag = false;
            StringBuilder strSql = new StringBuilder();
            // Each new row is written with State '0', the value the lookups above filter on, so it
            // appears in them at once.
            strSql.Append(" INSERT dbo.Ralmevel_Aps_ZT( ZTCode ,ZTname ,EditionType ,EditionName ,ShowEditionName ,SqlDatatBase ,Virtual ,State) ");
            strSql.Append(" VALUES('" + SqlText(ZTCode) + "','" + SqlText(ZTname) + "','" + SqlText(EditionType) + "','" + SqlText(EditionName) + "','" + SqlText(ShowEditionName) + "','" + SqlText(SqlDatatBase) + "','" + SqlText(VirtualName) + "','0') ");
            // Gives true only when the helper reports more than zero affected rows.
            if (DbHelperSQL.ExecuteSqltestNew(strSql.ToString()) > 0)
            {
                flag = true;
            }

            return flag;
        }

        /// <summary>
        /// 更新Wlt_Aps_ZT表里的账套信息
        /// </summary>
        /// <param name="ZTCode"></param>
        /// <param name="ZTname"></param>
        /// <param name="EditionType"></param>
        /// <param name="EditionName"></param>
        /// <param name="ShowEditionName"></param>
        /// <param name="SqlDatatBase"></param>
        /// <param name="virtualname"></param>
        /// <returns></returns>
        public bool UpdateZTinfo(string ZTCode, string ZTname, string EditionType, string EditionName, string ShowEditionName, string SqlDatatBase, string virtualname)
        {
            bool flag = false;
            StringBuilder strSql = new StringBuilder();
            // ZTCode serves only as the match key. Virtual and State are left as they were.
            strSql.Append(" UPDATE dbo.Ralmevel_Aps_ZT SET ZTname ='" + SqlText(ZTname) + "' ,EditionType ='" + SqlText(EditionType) + "',EditionName ='" + SqlText(EditionName) + "',ShowEditionName ='" + SqlText(ShowEditionName) + "',SqlDatatBase ='" + SqlText(SqlDatatBase) + "' ");
            strSql.Append(" WHERE ZTCode ='" + SqlText(ZTCode) + "' ");
            // A blank or whitespace-only virtualname leaves Virtual out of the WHERE, so every row
            // with that ZTCode is updated. A null virtualname throws at Trim.
            if (virtualname.Trim() != "")
            {
                strSql.Append(" AND Virtual ='" + SqlText(virtualname) + "' ");
            }

            if (DbHelperSQL.ExecuteSqltestNew(strSql.ToString()) > 0)
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 删除帐套信息
        /// </summary>
        /// <param name="ZTCode"></param>
        /// <param name="VirtualName"></param>
        /// <returns></returns>
        public bool DELZTinfo(string ZTCode, string VirtualName)
        {
            bool flag = false;
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" DELETE FROM dbo.Ralmevel_Aps_ZT ");
            strSql.Append(" WHERE ZTCode ='" + SqlText(ZTCode) + "' ");
            // Unlike UpdateZTinfo, a whitespace-only VirtualName such as " " counts as given here
            // and is added to the filter. Only null or "" deletes the ZTCode's rows under every
            // virtual name.
            if (!string.IsNullOrEmpty(VirtualName))
            {
                strSql.Append(" AND Virtual ='" + SqlText(VirtualName) + "' ");
            }

            if (DbHelperSQL.ExecuteSqltestNew(strSql.ToString()) > 0)
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 删除在同一个虚拟目录名的文件夹中的帐套信息
        /// </summary>
        /// <param name="VirtualName"></param>
        /// <returns></returns>
        public bool DeleteZTInfoInVirtualDirectory(string VirtualName)
        {
            bool flag = false;
            // With an empty VirtualName this removes rows whose Virtual is '' but not those where
            // it is NULL, because = never matches NULL.
            if (DbHelperSQL.ExecuteSqltestNew(" delete from  Ralmevel_Aps_ZT  where  Virtual='" + SqlText(VirtualName) + "'") > 0)
            {
                flag = true;
            }

            return flag;
        }

        /// <summary>
        /// 更新在同一虚拟目录下的虚拟名称
        /// </summary>
        /// <param name="oldVirtualName"></param>
        /// <param name="VirtualName"></param>
        /// <returns></returns>
        public bool EditZTInfoInVirtualDirectory(string oldVirtualName, string VirtualName)
        {
            bool flag = false;
            // The check is >= 0, so an update that touches no rows still returns true. Only a
            // negative helper result gives false, unlike the > 0 checks in AddZTinfo, UpdateZTinfo
            // and DELZTinfo.
            if (DbHelperSQL.ExecuteSqltestNew("UPDATE dbo.Ralmevel_Aps_ZT SET Virtual ='" + SqlText(VirtualName) + "' WHERE Virtual ='" + SqlText(oldVirtualName) + "'") >= 0)
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 根据条件查询相应的账套信息
        /// </summary>
        /// <param name="sqlstr"></param>
        /// <returns></returns>
        public DataTable GetLoginUserSqlStr(string sqlstr)
        {
            DataTable dt = new DataTable();
            // sqlstr runs exactly as given, and the table the helper fills is returned.
            DbHelperSQL.sql_table(sqlstr, dt);
            return dt;
        }

        /// <summary>
        /// 查询账套的版本名
        /// </summary>
        /// <param name="DbName"></param>
        /// <returns></returns>
        public string GetZTinfo(string DbName)
        {
            DataTable dt = new DataTable();
            // "0" is the result when none of the probes below sets another code.
            string TypeValue = "0";
            dt = DbHelperSQL.QuerytestNewZT("Select id From dbo.sysobjects where id = object_id(N'[dbo].[sysinfo]')").Tables[0];
            if (dt.Rows.Count > 0)
            {
                // A productflag row whose value starts with qf gives "1", otherwise "2". Later
                // probes can still overwrite either code.
                dt = DbHelperSQL.sql_table("SELECT * FROM dbo.sysinfo WHERE SysName='productflag' AND SysValue LIKE 'qf%'", dt);
                if (dt.Rows.Count > 0)
                {
                    TypeValue = "1";
                }
                else
                {
                    TypeValue = "2";
                }
            }
            // The probes run in order, and a later match overwrites an earlier code. For example,
            // a qf flag sets "1", a v3ztinfo table then sets "3", a Sys_SysData row with S1 then
            // sets "7", and "7" is returned.
            dt = DbHelperSQL.QuerytestNewZT("Select id From dbo.sysobjects where id = object_id(N'[dbo].[sysdata]')").Tables[0];
            if (dt.Rows.Count > 0)
            {//V1.0/华昊版本
                dt = DbHelperSQL.QuerytestNewZT("Select id From dbo.sysobjects where id = object_id(N'[dbo].[v1ztinfo]') or id =object_id(N'[dbo].[v3ztinfo]') or id = object_id(N'[dbo].[a8ztinfo]')").Tables[0];
                if (dt.Rows.Count > 0)
                {
                    TypeValue = "3";
                }
                ///V1.0业务系统错误，sysdata的SubName不是大写造成取版本号失败，特殊处理
                dt = DbHelperSQL.QuerytestNewZT("select * from sysdata where SubName='versionno' and SubValue like '%HH%'").Tables[0];
                // A versionno value containing HH replaces "3", or any earlier code, with "4".
                if (dt.Rows.Count > 0)
                {
                    TypeValue = "4";
                }
                ///进销存版本判断
                dt = DbHelperSQL.QuerytestNewZT("select * from sysdata where SubName='ProcTypeName' and SubValue = 'qp'").Tables[0];
                if (dt.Rows.Count > 0)
                {
                    // Returns at once, so the Sys_SysData probe below never runs and "5" cannot
                    // become "7".
                    return "5";
                }
            }
            else
            {//财务
                // This branch runs only when sysdata is absent. COUNT(*) always yields one row, so
                // the count's value, not the row count, shows whether IndustryTradeSystem exists.
                dt = DbHelperSQL.Querytest("  select COUNT(*) countt From master.dbo.sysdatabases where name='IndustryTradeSystem'").Tables[0];
                if (dt.Rows.Count > 0 && Convert.ToInt32(dt.Rows[0][0]) > 0)
                {
                    // DbName is used only here, to look for a matching Account row. Any match sets
                    // "6".
                    dt = DbHelperSQL.sql_table("SELECT id FROM IndustryTradeSystem.dbo.Account WHERE DbName='" + SqlText(DbName) + "'", dt);
                    if (dt.Rows.Count > 0)
                    {
                        TypeValue = "6";
                    }
                }
            }

            // This probe runs after either branch. A Sys_SysData table with an S3 or S1
            // ProductType turns any code except an already returned "5" into "7".
            dt = DbHelperSQL.QuerytestNewZT("  Select id From dbo.sysobjects where id = object_id(N'[dbo].[Sys_SysData]')").Tables[0];
            if (dt.Rows.Count > 0)
            {
                dt = DbHelperSQL.sql_table("SELECT * From dbo.Sys_SysData where SubName='ProductType' and (SubValue like '%S3%' or SubValue like '%S1%')", dt);
                if (dt.Rows.Count > 0)
                {
                    TypeValue = "7";
                }
            }
            return TypeValue;
        }

        /// <summary>
        /// 根据数据库版本判断取值
        /// </summary>
        /// <param name="DbType"></param>
        /// <returns></returns>
        public DataTable GetAutomaticExtractionCalmebexEdition(string DbType)
        {
            StringBuilder strsql = new StringBuilder();
            // SELECT INTO creates #temp and returns no result set. The SELECT * FROM #temp at the
            // end is therefore the batch's first result, which is then read from Tables[0]. #temp
            // is dropped in the same batch.
            strsql.Append(" SELECT * INTO #temp FROM ");
            strsql.Append("( ");
            // Only DbType "3", "4", "6" and "7" add rows between the brackets. In each branch, the
            // CASE turns an empty SubValue into '0', so "" is read back as "0".
            if (DbType == "3")
            {//V1.0
                strsql.AppendLine(" SELECT SubNo,SubName,CASE WHEN SubValue='' THEN '0' ELSE SubValue END SubValue,SubComment FROM dbo.Sysdata WHERE SubName = 'version' ");
                strsql.AppendLine(" UNION ALL ");
                strsql.AppendLine(" SELECT SubNo,SubName,CASE WHEN SubValue='' THEN '0' ELSE SubValue END SubValue,SubComment FROM dbo.Sysdata WHERE SubName = 'mVersion' ");
                strsql.AppendLine(" UNION ALL ");
                strsql.AppendLine(" SELECT SubNo,SubName,CASE WHEN SubValue='' THEN '0' ELSE SubValue END SubValue,SubComment FROM dbo.Sysdata WHERE SubName = 'Proinfo' ");
            }

            if (DbType == "4")
            {//华昊
                strsql.AppendLine(" SELECT SubNo,SubName,CASE WHEN SubValue='' THEN '0' ELSE SubValue END SubValue,SubComment FROM  dbo.sysdata WHERE SubName ='Versionno' ");
                strsql.AppendLine(" UNION ALL ");
                strsql.AppendLine(" SELECT SubNo,SubName,CASE WHEN SubValue='' THEN '0' ELSE SubValue END SubValue,SubComment FROM  dbo.sysdata WHERE SubName ='sysStruct' ");
            }
            if (DbType == "6")
            {//财务
                strsql.AppendLine(" SELECT SubNo,SubName,CASE WHEN SubValue='' THEN '0' ELSE SubValue END SubValue,SubComment FROM dbo.T_GBL_SysDataCW WHERE SubName = 'Versionno' ");
                strsql.AppendLine(" UNION ALL ");
                strsql.AppendLine(" SELECT SubNo,SubName,CASE WHEN SubValue='' THEN '0' ELSE SubValue END SubValue,SubComment FROM dbo.T_GBL_SysDataCW WHERE SubName = 'VERSION2' ");
            }
            if (DbType == "7")
            {
                strsql.AppendLine(" SELECT SubNo,SubName,CASE WHEN SubValue='' THEN '0' ELSE SubValue END SubValue,SubComment FROM dbo.Sys_SysData WHERE SubName = 'version' ");
                strsql.AppendLine(" UNION ALL ");
                strsql.AppendLine(" SELECT SubNo,SubName,CASE WHEN SubValue='' THEN '0' ELSE SubValue END SubValue,SubComment FROM dbo.Sys_SysData WHERE SubName = 'mVersion' ");
                strsql.AppendLine(" UNION ALL ");
                strsql.AppendLine(" SELECT SubNo,SubName,CASE WHEN SubValue='' THEN '0' ELSE SubValue END SubValue,SubComment FROM dbo.Sys_SysData WHERE SubName = 'Proinfo' ");
            }
            strsql.AppendLine(")AS table_source");
            strsql.AppendLine(" SELECT * FROM #temp ");
            strsql.AppendLine(" DROP TABLE #temp ");

            return DbHelperSQL.Query(strsql.ToString()).Tables[0];
        }

        /// <summary>
        /// 是否账套发生改变
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="EditionName"></param>
        /// <param name="SerVer"></param>
        /// <param name="SerEdition"></param>
        /// <returns></returns>
        public bool IsDbNameChanged(string DbName, string EditionName, string SerVer, string SerEdition)
        {
            // Returns false only when Belrator_Sysdata exists, has a SqlDbs row equal to DbName
            // and an EditionType row equal to EditionName, and the SerVer/SerEdition query returns
            // exactly two rows. Any other outcome returns true.
            bool flag = false;
            if (DbHelperSQL.Query("SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_Sysdata')").Tables[0].Rows.Count > 0)
            {
                if (DbHelperSQL.Query(" select * from  Belrator_Sysdata where typevalues='" + SqlText(DbName) + "' and TypeName='SqlDbs'  ").Tables[0].Rows.Count > 0)
                {
                    if (DbHelperSQL.Query(" select * from  Belrator_Sysdata where typevalues='" + SqlText(EditionName) + "' and TypeName='EditionType'  ").Tables[0].Rows.Count > 0)
                    {
                        // Two rows is the count expected when each pair matches once. If SerVer
                        // matches twice and SerEdition once, the count is 3 and the method returns
                        // true.
                        if (DbHelperSQL.Query(" select * from  Belrator_Sysdata where (typevalues='" + SqlText(SerVer) + "' and TypeName='SerVer') or (typevalues='" + SqlText(SerEdition) + "' and TypeName='SerEdition') ").Tables[0].Rows.Count == 2)
                        {
                            flag = false;
                        }
                        else
                        {
                            flag = true;
                        }
                    }
                    else
                    {
                        flag = true;
                    }
                }
                else
                {
                    flag = true;
                }
            }
            else
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 根据账套号DbName，查询版本号
        /// </summary>
        /// <param name="DBName"></param>
        /// <returns></returns>
        public string GetGJPVersionForUpdate(string DBName)
        {
            DataTable dt = new DataTable();
            // Runs the same sysdata, ztinfo and IndustryTradeSystem probes as GetZTinfo, but
            // through DbHelperSQL.Query, and returns a version string, or "" when no rule yields
            // one.
            dt = DbHelperSQL.Query("Select id From dbo.sysobjects where id = object_id(N'[dbo].[sysdata]')").Tables[0];
            if (dt.Rows.Count > 0)
            {//V1.0
                dt = DbHelperSQL.Query("Select id From dbo.sysobjects where id = object_id(N'[dbo].[v1ztinfo]') or id =object_id(N'[dbo].[v3ztinfo]') or id = object_id(N'[dbo].[a8ztinfo]')").Tables[0];
                if (dt.Rows.Count > 0)
                {
                    dt = DbHelperSQL.Query("SELECT SubValue FROM sysdata WHERE SubName='Version' ").Tables[0];
                    if (dt.Rows.Count > 0)
                    {
                        string Version = dt.Rows[0][0].ToString().Trim();
                        // Only a Version containing a dash returns here, cut at the first dash:
                        // "5.2-1234" gives "5.2". Without a dash, control falls through to the
                        // versionno check.
                        if (Version.Contains("-"))
                        {
                            return Version.Split('-')[0];
                        }
                    }
                }
                ///V1.0业务系统错误，sysdata的SubName不是大写造成取版本号失败，特殊处理
                dt = DbHelperSQL.Query("select * from sysdata where SubName='versionno' and SubValue like '%HH%'").Tables[0];
                if (dt.Rows.Count > 0)
                {
                    dt = DbHelperSQL.Query("SELECT SubValue FROM Sysdata WHERE SubName='versionno' ").Tables[0];
                    if (dt.Rows.Count > 0)
                    {
                        string Versionno = dt.Rows[0][0].ToString().Trim();
                        // Drops the last three characters: "HH6.2.003" (9 characters) gives
                        // "HH6.2.". A value shorter than three characters makes Substring throw.
                        return Versionno.Substring(0, Versionno.Length - 3);
                    }
                }
            }
            else
            {
                dt = DbHelperSQL.Query("  select COUNT(*) countt From master.dbo.sysdatabases where name='IndustryTradeSystem'").Tables[0];
                if (dt.Rows.Count > 0 && Convert.ToInt32(dt.Rows[0][0]) > 0)
                {
                    dt = DbHelperSQL.sql_table("SELECT id FROM IndustryTradeSystem.dbo.Account WHERE DbName='" + SqlText(DBName) + "'", dt);
                    if (dt.Rows.Count > 0)
                    {
                        dt = DbHelperSQL.Query("SELECT SubValue FROM T_GBL_SysDataCW WHERE SubName='Versionno'  ").Tables[0];
                        if (dt.Rows.Count > 0)
                        {
                            string Versionno = dt.Rows[0][0].ToString().Trim();
                            // Drops the last four characters: "8.1.0001" (8 characters) gives
                            // "8.1.". A value shorter than four characters makes Substring throw.
                            return Versionno.Substring(0, Versionno.Length - 4);
                        }
                    }
                }
            }
            // "" is returned when no probe matched or a matched rule returned no value, such as a
            // Version without a dash and no HH versionno row.
            return "";
        }
        #endregion

    }
}
