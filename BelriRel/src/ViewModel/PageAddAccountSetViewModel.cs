/*
 * Drives the page for adding or editing an account set. On load it fills the database list from
 * the server and reads any account set stored under EditAccountSet for editing; when IIS support
 * is on, it also lists the virtual directories for the configured SQL server. Choosing a database
 * runs ReadAppDataModelJoinVersion. That method reads a serial code for the database, maps it to
 * an edition code through AutomaticExtractionCalmebexEdition and to a type number through
 * GetBillMenu, then loads the matching version rows and selects one. Selections are held as list
 * Ids, with -1 kept for placeholder rows. Saving is enabled only after a version row has been
 * selected. Queries go through one SetIntercalate instance and through static DBUtility connection
 * strings, which LoadedCommand and ReadAppDataModelJoinVersion set.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using BelriRel.Command;
using BelriRel.Model;
using RALMEVELServer.Core.Common;
using RALMEVELServer.Core.Helper;
using RALMEVELServer.Core.MVVM;
using WELRENIX;

namespace BelriRel.ViewModel
{
    class PageAddAccountSetViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the account set being edited, or null when the page adds a new one. LoadedCommand
        /// fills it from Storage, and ReadAppDataModelJoinVersion reads its EditionName to
        /// preselect a version.
        /// </summary>
        AccountSetModel _accountSetModel;
        public AccountSetModel AccountSetModel
        {
            get
            {
                return _accountSetModel;
            }
            set
            {
                _accountSetModel = value;
                base.OnPropertyChanged("AccountSetModel");
            }
        }

        /// <summary>
        /// Within this class it is only ever set to Collapsed: once at load and again at the start
        /// of each edition lookup.
        /// </summary>
        private Visibility _calmebexCGMWarnVisibility;
        public Visibility CalmebexCGMWarnVisibility
        {
            get { return _calmebexCGMWarnVisibility; }
            set { _calmebexCGMWarnVisibility = value; OnPropertyChanged("CalmebexCGMWarnVisibility"); }
        }


        /// <summary>
        /// The getter turns a null into an empty IISModel. FirstOrDefault returns null for an
        /// unknown virtual name, and OptVirtualDirectory and the selection command both assign that
        /// result. Readers such as the name comparison in VirtualPathDataSelectionChangedCommand
        /// therefore get an empty model rather than null.
        /// </summary>
        IISModel _cbVDListSelected;
        public IISModel CbVDListSelected
        {
            get
            {
                if (_cbVDListSelected == null)
                {
                    _cbVDListSelected = new IISModel();
                }
                return _cbVDListSelected;
            }
            set { _cbVDListSelected = value; base.OnPropertyChanged("CbVDListSelected"); }
        }

        /// <summary>
        /// Created lazily, so bindings see an empty list before OptVirtualDirectory runs.
        /// OptVirtualDirectory replaces the whole collection through the setter instead of clearing
        /// it.
        /// </summary>
        ObservableCollection<IISModel> _iISModels;
        public ObservableCollection<IISModel> IISModels
        {
            get
            {
                if (_iISModels == null)
                {
                    _iISModels = new ObservableCollection<IISModel>();
                }
                return _iISModels;
            }
            set { _iISModels = value; OnPropertyChanged("IISModels"); }
        }

        /// <summary>
        /// Holds the success text that LoadedCommand picks: the new-set text when no account set
        /// was handed over for editing, and the edit text otherwise.
        /// </summary>
        string _MsgAddorEdit;
        public string MsgAddorEdit
        { get { return _MsgAddorEdit; } set { _MsgAddorEdit = value; OnPropertyChanged("MsgAddorEdit"); } }

        #region ------------------------------OPT APPDATAMODEL-----------------------------------------------
        /// <summary>
        /// Created once in the constructor and used for every query on this page: database names,
        /// the serial code, the edition SubValue rows and the version type list.
        /// </summary>
        public SetIntercalate DAL { get; set; }

        /// <summary>
        /// Row of the database list. Id -1 marks the prompt row, and each real database gets its
        /// 0-based row position in the sysdatabases result.
        /// </summary>
        public class CalmebexDbModel
        {
            public int Id { get; set; }
            public string DbName { get; set; }
        }
        ObservableCollection<CalmebexDbModel> _calmebexDbList;
        public ObservableCollection<CalmebexDbModel> CalmebexDbList
        {
            get
            {
                if (_calmebexDbList == null)
                {
                    _calmebexDbList = new ObservableCollection<CalmebexDbModel>();
                }
                return _calmebexDbList;
            }
            set { _calmebexDbList = value; OnPropertyChanged("CalmebexDbList"); }
        }

        /// <summary>
        /// Holds the Id of the chosen CalmebexDbModel, not its position in the list. The value -1
        /// is the prompt row, and ReadAppDataModelJoinVersion treats it as no database chosen.
        /// </summary>
        int _selectedCalmebexDb;
        public int SelectedCalmebexDb
        {
            get { return _selectedCalmebexDb; }
            set { _selectedCalmebexDb = value; OnPropertyChanged("SelectedCalmebexDb"); }
        }



        /// <summary>
        /// Row of the version list, filled from the type list query. Selection uses only Id, and
        /// ProEdition is the key matched against the detected edition or the saved EditionName.
        /// </summary>
        public class WLTVersionDataModel
        {
            public int Id { get; set; }
            public int Num { get; set; }
            public int TypeNum { get; set; }
            public string ProEdition { get; set; }
            public string Edition { get; set; }
            public string oldedition { get; set; }
            public string FullName { get; set; }
            public int Deleted { get; set; }
            public int Sort { get; set; }
            public string Commend { get; set; }
        }
        ObservableCollection<WLTVersionDataModel> _WLTVersionnDataList;
        public ObservableCollection<WLTVersionDataModel> WLTVersionnDataList
        {
            get
            {
                if (_WLTVersionnDataList == null)
                {
                    _WLTVersionnDataList = new ObservableCollection<WLTVersionDataModel>();
                }
                return _WLTVersionnDataList;
            }
            set { _WLTVersionnDataList = value; OnPropertyChanged("WLTVersionnDataList"); }
        }

        /// <summary>
        /// Id of the chosen WLTVersionDataModel. Rows get their 0-based position in the query
        /// result. The value -1 selects the dashed placeholder, which stays in the list only when
        /// no usable rows come back.
        /// </summary>
        int _selectedWLTVersionData;
        public int SelectedWLTVersionData
        {
            get { return _selectedWLTVersionData; }
            set { _selectedWLTVersionData = value; OnPropertyChanged("SelectedWLTVersionData"); }
        }

        /// <summary>
        /// Stays false until ReadAppDataModelJoinVersion selects a version row. It is cleared at
        /// the start of each lookup and on any exception there.
        /// </summary>
        bool _btnSaveIsEnabled;
        public bool btnSaveIsEnabled
        {
            get { return _btnSaveIsEnabled; }
            set { _btnSaveIsEnabled = value; OnPropertyChanged("btnSaveIsEnabled"); }
        }

        /// <summary>
        /// Cleared by the first lookup that uses the edited account set's EditionName, so only that
        /// lookup prefers the saved edition. Later database changes select by the detected edition
        /// instead.
        /// </summary>
        bool firstEntry = true;

        public PageAddAccountSetViewModel()
        {
            DAL = new SetIntercalate();
        }
        /// <summary>
        /// Each read of the getter builds a new DelegateCommand, and the command parameter is
        /// ignored.
        /// </summary>
        public ICommand LoadedCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Connection strings are static and shared, so they are reset on every load;
                    // the SQL ones point at "master" to list databases and at "RalmevelSystemData" for
                    // the application's own data.
                    DBUtility.DbHelperSQLite.connectionString = string.Format(@"Data Source={0}\SystemConfig\AppDataModel.DB", PublicClass.RunAddress);
                    DBUtility.DbHelperSQL.connectionStringtext = string.Format("server={0};database={1};uid={2};pwd={3}", PublicClass.SqlServer, "master", PublicClass.SqlUser, PublicClass.SqlPwd);
                    DBUtility.DbHelperSQL.connectionStringtextSqlNew = string.Format("server={0};database={1};uid={2};pwd={3}", PublicClass.SqlServer, "RalmevelSystemData", PublicClass.SqlUser, PublicClass.SqlPwd);
                    // The setup body is handed to UIExecute.Run from a task started with
                    // Task.Factory.StartNew, so the command returns before the lists are filled.
                    Task.Factory.StartNew(() =>
                    {
                        UIExecute.Run(() =>
                        {
                            // The database list is rebuilt first so the saved database can be
                            // matched against fresh Ids further down. This call also resets the
                            // selection to the -1 prompt row.
                            this.GetCalmebexDbList();
                            this.CalmebexCGMWarnVisibility = Visibility.Collapsed;
                            // The EditAccountSet storage entry is how an account set to edit
                            // reaches this page. The value, null included, is copied to
                            // WindowHelper.EditAccountSet and then deleted, so one stored value
                            // serves a single load.
                            this.AccountSetModel = Storage.GetData<AccountSetModel>("EditAccountSet");
                            WindowHelper.EditAccountSet = this.AccountSetModel;
                            if (this.AccountSetModel == null)
                            {
                                this.MsgAddorEdit = "新建账套成功！";
                            }
                            else
                            {
                                this.MsgAddorEdit = "修改账套成功！";
                            }
                            Storage.DelData<AccountSetModel>("EditAccountSet");
                            // The flag is a string compared with ordinal Equals, so only the exact
                            // lowercase text true fills the virtual directory list. Any other
                            // value, such as True, leaves IISModels empty.
                            if (RALMEVELServer.Core.Helper.PublicClass.IsIISsupported.Equals("true"))
                            {
                                this.OptVirtualDirectory();
                            }
                            if (this.AccountSetModel != null)
                            {
                                if (!string.IsNullOrWhiteSpace(this.AccountSetModel.SqlDatatBase))
                                {
                                    // FirstOrDefault returns null when the saved database name is
                                    // no longer on the server, and the placeholder then stays
                                    // selected; the Id != -1 test keeps the placeholder row from
                                    // matching.
                                    CalmebexDbModel savedDb = this.CalmebexDbList.FirstOrDefault(x => x.DbName == this.AccountSetModel.SqlDatatBase && x.Id != -1);
                                    if (savedDb != null)
                                    {
                                        SelectedCalmebexDb = savedDb.Id;
                                    }
                                }
                            }
                        });
                    });
                });
            }
        }

        /// <summary>
        /// Rebuilds the database list from the sysdatabases query. The prompt row with Id -1 comes
        /// first, then each row's name column with Id equal to its row position; for rows master
        /// and tempdb the Ids are 0 and 1, and the list holds three entries. An empty result leaves
        /// only the prompt row, and the selection is reset to -1 in every case.
        /// </summary>
        public void GetCalmebexDbList()
        {
            this.CalmebexDbList.Clear();
            this.CalmebexDbList.Add(new CalmebexDbModel() { Id = -1, DbName = "请选择数据库" });
            DataTable dt = DAL.sysdatabases();
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    this.CalmebexDbList.Add(new CalmebexDbModel() { Id = i, DbName = dt.Rows[i]["name"].ToString() });
                }
            }
            SelectedCalmebexDb = -1;
        }
        /// <summary>
        /// Lists the virtual directories stored for the configured SQL server address and
        /// preselects the one named in PublicClass.VirtualName. A fresh collection is assigned
        /// rather than the old one cleared, so bindings get a change notice for IISModels.
        /// </summary>
        public void OptVirtualDirectory()
        {
            this.IISModels = new ObservableCollection<IISModel>();
            DataTable dt = new DataTable();
            VirtualDirectoryHelper helper = new VirtualDirectoryHelper();
            // A null server address becomes empty, and each single quote is doubled so the address
            // stays inside the quoted ServerIP literal of the filter text.
            string serverIP = (RALMEVELServer.Core.Helper.PublicClass.SqlServer ?? string.Empty).Replace("'", "''");
            // Only the first table of the returned set is used, and it is copied before its rows
            // are read.
            dt = helper.GetSQLiteVirtualDirectoryData(" AND ServerIP='" + serverIP + "'").Tables[0].Copy();
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // RowId is 1-based, unlike the 0-based Ids of the other lists: the first row
                    // gets RowId 1.
                    int j = i + 1;
                    this.IISModels.Add(new IISModel()
                    { RowId = j, ServerIP = dt.Rows[i]["ServerIP"].ToString(), VirtualName = dt.Rows[i]["VirtualName"].ToString(), Remark = dt.Rows[i]["Remark"].ToString(), Path = dt.Rows[i]["Path"].ToString(), Object1 = dt.Rows[i]["object1"].ToString(), Object2 = dt.Rows[i]["object2"].ToString() }
                    );
                }

                // Nothing is preselected when VirtualName is blank or when no rows came back. If
                // VirtualName names a directory missing from the list, FirstOrDefault gives null
                // and the CbVDListSelected getter then supplies an empty model.
                if (!string.IsNullOrWhiteSpace(RALMEVELServer.Core.Helper.PublicClass.VirtualName))
                {
                    CbVDListSelected = this.IISModels.FirstOrDefault(x => x.VirtualName == RALMEVELServer.Core.Helper.PublicClass.VirtualName);
                }
            }
        }

        #endregion


        #region ------Data Selection Changed Command---------

        public ICommand VirtualPathDataSelectionChangedCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    Task.Factory.StartNew(() =>
                    {
                        UIExecute.Run(() =>
                        {
                            // Nothing happens when the picked directory already matches the global
                            // VirtualName. Otherwise a Yes answer makes the pick the new global
                            // value. The lookup below then reselects by the global name whatever
                            // the answer, so a No moves the selection back: with global A and pick
                            // B, answering No selects A again.
                            if (CbVDListSelected.VirtualName != RALMEVELServer.Core.Helper.PublicClass.VirtualName)
                            {
                                if (MessageBox.Show("虚拟目录【" + CbVDListSelected.VirtualName + "】与账套管理中所选虚拟目录【" + RALMEVELServer.Core.Helper.PublicClass.VirtualName + "】不一致，您确认要使用该虚拟目录吗？", "警告", MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                                {
                                    RALMEVELServer.Core.Helper.PublicClass.VirtualName = CbVDListSelected.VirtualName;
                                }
                                // With a blank global name the pick is left as it is, even after a
                                // No answer.
                                if (!string.IsNullOrWhiteSpace(RALMEVELServer.Core.Helper.PublicClass.VirtualName))
                                {
                                    CbVDListSelected = this.IISModels.FirstOrDefault(x => x.VirtualName == RALMEVELServer.Core.Helper.PublicClass.VirtualName);
                                }
                            }
                        });
                    });
                });
            }

        }

        public ICommand CalmebexDbListSelectionChangedCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    Task.Factory.StartNew(() =>
                    {
                        UIExecute.Run(() =>
                        {
                            // Every database change reruns the whole version lookup, which
                            // rebuilds WLTVersionnDataList and may show a message box.
                            ReadAppDataModelJoinVersion();
                        });
                    });
                });
            }
        }

        #endregion

        #region ----WLTVersionData Selection Changed Command----

        public ICommand WLTVersionDataSelectionChangedCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    Task.Factory.StartNew(() =>
                    {
                    });
                });
            }
        }
        #endregion
        #region----AutomaticExtractionCalmebexEdition---
        /// <summary>
        /// 获取 type 菜单数据类型
        /// </summary>
        /// <param name="Serial">系统类型</param>
        /// <returns></returns>
        private string GetBillMenu(string Serial)
        {
            // Maps the serial code to the typenum that filters the version type list. 3 stays 3, 4
            // becomes 1, 6 becomes 4 and 7 becomes 5. Any other serial, null included, gives -1.
            string BillMenu = string.Empty;  //type 菜单数据类型

            switch (Serial)
            {
                case "3":    //ERP
                    BillMenu = "3";
                    break;
                case "4":    //恒信进销存
                    BillMenu = "1";
                    break;
                case "6":    //连锁进销存
                    BillMenu = "4";
                    break;
                case "7":    //T-ERP
                    BillMenu = "5";
                    break;
                default:
                    BillMenu = "-1";
                    break;
            }
            return BillMenu;
        }

        /// <summary>
        /// 加载智能交互版本
        /// </summary>
        public void ReadAppDataModelJoinVersion()
        {
            // The list is reset to the dashed placeholder with Id -1 alone, so a database that
            // yields no usable edition leaves only that row to select.
            this.WLTVersionnDataList.Clear();
            this.WLTVersionnDataList.Add(new WLTVersionDataModel() { Id = -1, FullName = "----------------------------------------" });
            try
            {
                // Saving is turned off first and turned back on only at the end of a successful
                // match, so every early return and every failure leaves it off.
                btnSaveIsEnabled = false;
                if (this.SelectedCalmebexDb != -1)
                {
                    // The chosen Id is mapped back to the database name, which the connection
                    // strings and the serial lookup below need.
                    string DbName = this.CalmebexDbList.FirstOrDefault(x => x.Id == this.SelectedCalmebexDb).DbName;

                    // Both static connection strings point at the chosen database before the DAL
                    // calls that follow, and they keep that value after this method returns.
                    DBUtility.DbHelperSQL.connectionStringtextSqlZT = string.Format("server={0};database={1};uid={2};pwd={3}", PublicClass.SqlServer, DbName, PublicClass.SqlUser, PublicClass.SqlPwd);
                    DBUtility.DbHelperSQL.connectionString = string.Format("server={0};database={1};uid={2};pwd={3}", PublicClass.SqlServer, DbName, PublicClass.SqlUser, PublicClass.SqlPwd);

                    // One serial code drives both mappings. For serial 3, the edition comes from
                    // the ERP rules and the type list is filtered with typenum 3.
                    string Serial = DAL.GetZTinfo(DbName);
                    string ProEdition = AutomaticExtractionCalmebexEdition(Serial);
                    string BillMenu = GetBillMenu(Serial);

                    // Two results end here, with the placeholder selected and saving still off. An
                    // empty edition comes from serial 0, from serials with no rule, or from
                    // missing SubValue rows. A -1 comes from a version rule that finds no
                    // supported edition.
                    if (string.IsNullOrWhiteSpace(ProEdition) || ProEdition == "-1")
                    {
                        this.SelectedWLTVersionData = -1;
                        System.Windows.MessageBox.Show("未知版本或版本已停止支持，详情请咨询" + PublicClass.SystemName + "客服，谢谢！", PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }


                    DataTable dt = new DataTable();
                    // Only rows not marked deleted are read, in sort order. For serial 4 the
                    // filter reads typenum='1' and deleted=0.
                    dt = DAL.GetTypeListData(" typenum='" + BillMenu + "' and deleted=0 order by sort  ");

                    if (dt.Rows.Count > 0)
                    {
                        // Clearing again removes the placeholder. Once rows are found, the Ids run
                        // from 0 to n-1 and -1 no longer matches any entry.
                        this.WLTVersionnDataList.Clear();
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {

                            this.WLTVersionnDataList.Add(new WLTVersionDataModel()
                            {
                                Id = i,
                                Num = Convert.ToInt32(dt.Rows[i]["Num"]),
                                TypeNum = Convert.ToInt32(dt.Rows[i]["TypeNum"]),
                                ProEdition = dt.Rows[i]["ProEdition"].ToString(),
                                Edition = dt.Rows[i]["Edition"].ToString(),
                                FullName = dt.Rows[i]["FullName"].ToString(),
                                Deleted = Convert.ToInt32(dt.Rows[i]["Deleted"]),
                                Sort = Convert.ToInt32(dt.Rows[i]["Sort"]),
                                Commend = dt.Rows[i]["Commend"].ToString()
                            });

                        }

                        WLTVersionDataModel w = new WLTVersionDataModel();

                        // The saved EditionName wins only on the first lookup of an edit; a later
                        // database change switches to the detected edition. Matching is on
                        // ProEdition: a detected HHERPSC_10_5 selects the row whose ProEdition is
                        // HHERPSC_10_5.
                        if (AccountSetModel != null && !string.IsNullOrWhiteSpace(AccountSetModel.EditionName) && firstEntry)
                        {
                            firstEntry = false;
                            w = this.WLTVersionnDataList.FirstOrDefault(x => x.ProEdition == AccountSetModel.EditionName);
                        }
                        else
                        {
                            w = this.WLTVersionnDataList.FirstOrDefault(x => x.ProEdition == ProEdition);
                        }

                        // If no row has the wanted ProEdition, FirstOrDefault returns null and
                        // reading Id throws NullReferenceException. Control then passes to the
                        // catch block, so saving stays off and the failure message appears.
                        SelectedWLTVersionData = w.Id;
                        btnSaveIsEnabled = true;
                    }
                    else
                    {
                        // No type rows came back, so the placeholder is the only entry and is
                        // selected.
                        this.SelectedWLTVersionData = -1;
                    }

                }
                else
                {
                    // No database is chosen, so only the placeholder is listed and selected.
                    this.SelectedWLTVersionData = -1;
                }
            }
            catch (Exception ex)
            {
                // Any exception in the lookup, such as a failed query or a conversion error in the
                // edition rules, turns saving off, is logged with its message and is reported in a
                // message box. The list keeps whatever rows were added before the failure.
                btnSaveIsEnabled = false;
                DBUtility.LogHelper.Error("自动匹配管家婆对接版本失败:" + ex.Message);
                System.Windows.MessageBox.Show("自动匹配管家婆对接版本失败，详情请咨询" + PublicClass.SystemName + "客服，谢谢！", PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// 自动提取管家婆版本
        /// </summary>
        private string AutomaticExtractionCalmebexEdition(string Serial)
        {
            #region 自动提取管家婆版本
            // Turns a serial code into an edition code. It returns an empty string when no rule
            // applies, -1 when the rule finds an unsupported version, and otherwise a code that
            // has to equal some ProEdition in the type list. For serials other than 0, 1, 2 and 5,
            // the first three rows of the version query supply the three SubValue strings by
            // position.
            DataTable dt = new DataTable();
            string SubValue_3_0 = string.Empty;
            string SubValue_4_0 = string.Empty;
            string SubValue_6_0 = string.Empty;
            string ProEdition = string.Empty;

            if (CalmebexCGMWarnVisibility == Visibility.Visible)
            {
                CalmebexCGMWarnVisibility = Visibility.Collapsed;
            }

            // Serial 0 returns the empty string, which the caller treats like an unsupported
            // version.
            if (Serial != "0")
            {
                #region ERP-管理系列

                // Serials 1, 2 and 5 are rejected without running the query.
                if (new string[] { "1", "2", "5" }.Contains(Serial))
                {
                    ProEdition = "-1";  //未知版本或版本已停止支持
                }
                else
                {
                    dt = DAL.GetAutomaticExtractionCalmebexEdition(Serial);
                    if (dt.Rows.Count > 0)
                    {
                        // Row 0 fills SubValue_3_0, row 1 fills SubValue_4_0 and row 2 fills
                        // SubValue_6_0. Further rows are ignored. A missing row leaves its string
                        // empty, and each serial's branch below requires some of these strings to
                        // be non-empty.
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (i == 0)
                            {
                                SubValue_3_0 = dt.Rows[i]["SubValue"].ToString();
                            }
                            if (i == 1)
                            {
                                SubValue_4_0 = dt.Rows[i]["SubValue"].ToString();
                            }
                            if (i == 2)
                            {
                                SubValue_6_0 = dt.Rows[i]["SubValue"].ToString();
                            }
                        }
                    }
                    //ERP-管理系列 
                    #region

                    if (Serial == "3" && SubValue_3_0 != "" && SubValue_4_0 != "" && SubValue_6_0 != "") //ERP-管理系列
                    {
                        ProEdition = "-1";
                        if (SubValue_3_0.StartsWith("9.7") && SubValue_6_0 == "1")           //ERP-V3-标准版
                        {
                            ProEdition = "-1";
                        }
                        else if (SubValue_3_0.StartsWith("9.8") && SubValue_6_0 == "1")      //ERP-V3-标准版
                        {
                            ProEdition = "-1";
                        }
                        else if (SubValue_3_0.StartsWith("9.9") && SubValue_6_0 == "1")       //ERP-V3-标准版
                        {
                            switch (SubValue_4_0)
                            {
                                case "0":
                                case "1":
                                case "2":
                                case "3":
                                case "4":
                                    ProEdition = "-1";
                                    break;
                                case "5":
                                    ProEdition = "ERPV3IITop_99_5";
                                    break;
                                default:
                                    ProEdition = "ERPV3IITop_99_5";//by默认 
                                    break;
                            }
                        }
                        else if (SubValue_3_0.StartsWith("10.0") && SubValue_6_0 == "1")        //ERP-V3-标准版
                        {
                            // Both sides of the SubValue_4_0 test assign the same code, so for
                            // 10.0 the result does not depend on SubValue_4_0.
                            ProEdition = "ERPV3Top_100_0";
                            if (SubValue_4_0 == "0")
                            {
                                ProEdition = "ERPV3Top_100_0";
                            }
                            else
                            {
                                ProEdition = "ERPV3Top_100_0";
                            }
                        }
                        else if (SubValue_3_0.StartsWith("11.0") && SubValue_6_0 == "1")      //ERP-V3-标准版
                        {
                            ProEdition = "ERPV3Top_100_0";
                            if (SubValue_4_0 == "0")
                            {
                                ProEdition = "ERPV3Top_100_0";
                            }
                            else
                            {
                                ProEdition = "ERPV3Top_100_0";
                            }
                        }
                        else if (SubValue_3_0.StartsWith("9.7") && SubValue_6_0 == "2")      //ERP-A8-标准版
                        {
                            ProEdition = "-1";
                        }
                        else if (SubValue_3_0.StartsWith("9.8") && SubValue_6_0 == "2")    //ERP-A8-标准版
                        {
                            ProEdition = "-1";
                        }

                        else if (SubValue_3_0.StartsWith("9.9") && SubValue_6_0 == "2")  //ERP-A8-标准版
                        {
                            switch (SubValue_4_0)
                            {
                                case "0":
                                case "1":
                                case "2":
                                case "3":
                                case "4":
                                    ProEdition = "-1";
                                    break;
                                case "5":
                                    ProEdition = "ERPA8Top_99_5";
                                    break;
                                default:
                                    ProEdition = "ERPA8Top_99_5";//by默认 
                                    break;
                            }
                        }
                        else if (SubValue_3_0.StartsWith("10.0") && SubValue_6_0 == "2")   //ERP-A8-标准版
                        {
                            ProEdition = "ERPA8Top_100_0";
                            if (SubValue_4_0 == "0")
                            {
                                ProEdition = "ERPA8Top_100_0";
                            }
                            else
                            {
                                ProEdition = "ERPA8Top_100_0";
                            }
                        }
                        else if (SubValue_3_0.StartsWith("11.0") && SubValue_6_0 == "2")      //ERP-A8-标准版
                        {
                            if (SubValue_4_0 == "0")
                            {
                                ProEdition = "ERPA8Top_100_0";
                            }
                            else
                            {
                                ProEdition = "ERPA8Top_100_0";
                            }
                        }
                    }
                    // This test stands apart from the block above, so for serial 3 with
                    // SubValue_6_0 of 4 it overrides the -1 set there. The else-if branches for
                    // serials 4, 6 and 7 hang off this test, not off the ERP block.
                    if (Serial == "3" && SubValue_3_0 != "" && SubValue_6_0 == "4")     // ERP-标准版
                    {
                        ProEdition = "-1";
                        // The first character of SubValue_3_0 is read as a number: 10.0 gives 1
                        // and passes, 9.9 gives 9. A non-digit there makes Convert.ToInt32 throw,
                        // and the caller's catch reports it. Every value that passes ends as
                        // ERPV1_100_0.
                        if (Convert.ToInt32(SubValue_3_0.Substring(0, 1)) < 1)
                        {
                            ProEdition = "-1";
                        }
                        else if (SubValue_3_0.StartsWith("10.0"))   // ERP-管理系列 10.0 
                        {
                            ProEdition = "ERPV1_100_0";
                        }
                        else if (SubValue_3_0.StartsWith("11.0"))   // ERP-管理系列 11.0 
                        {
                            ProEdition = "ERPV1_100_0";
                        }
                        else
                        {
                            ProEdition = "ERPV1_100_0";
                        }
                    }
                    #endregion
                    //恒信进销存\恒信进销存\订货版
                    #region
                    else if (Serial == "4" && SubValue_3_0 != "" && SubValue_4_0 != "") //恒信进销存
                    {
                        if (SubValue_4_0 == "0")  //V6
                        {
                            // The two markers are checked first and give -1, even when a later
                            // prefix test would also match.
                            if (SubValue_3_0.Contains("CALMEBEX2HHPJ") || SubValue_3_0.Contains("CALMEBEX2HHPP"))  //恒信进销存-V6-标准版
                            {
                                ProEdition = "-1";
                            }
                            else if (SubValue_3_0.Contains("GRASPHHSC"))  //恒信进销存-V6-标准版
                            {
                                if (SubValue_3_0.StartsWith("GRASPHHSC100"))  //恒信进销存-V6-标准版
                                {
                                    ProEdition = "HHERPSC_10_0";
                                }
                                else if (SubValue_3_0.StartsWith("GRASPHHSC101"))  //恒信进销存-V6-标准版
                                {
                                    ProEdition = "HHERPSC_10_1";
                                }
                                else if (SubValue_3_0.StartsWith("GRASPHHSC105"))  //恒信进销存-V6-标准版
                                {
                                    ProEdition = "HHERPSC_10_5";
                                }
                                else if (SubValue_3_0.StartsWith("GRASPHHSC106"))  //恒信进销存-V6-标准版
                                {
                                    ProEdition = "HHERPSC_10_6";
                                }
                                else //恒信进销存-V6-标准版
                                {
                                    ProEdition = "HHERPSC_10_6";//by默认
                                }
                            }
                            else if (SubValue_3_0.StartsWith("CALMEBEX2HHJ166") || SubValue_3_0.StartsWith("CALMEBEX2HH166"))
                            {
                                ProEdition = "HHERPH5_16_6";
                            }
                            else if (SubValue_3_0.StartsWith("CALMEBEX2HHJ170"))
                            {
                                ProEdition = "HHERPH5_17_0";
                            }
                            else
                            {
                                ProEdition = "HHERPH5_17_0"; //by默认
                            }
                        }

                        else if (SubValue_4_0 == "1")    //V6-订货版
                        {
                            if (SubValue_3_0.Contains("GRASPHHSC"))  //恒信进销存-V6-订货版
                            {
                                if (SubValue_3_0.StartsWith("GRASPHHSC100"))  //恒信进销存-V6-订货版
                                {
                                    ProEdition = "HHERPSC_10_0";
                                }
                                else if (SubValue_3_0.StartsWith("GRASPHHSC101"))  //恒信进销存-V6-订货版
                                {
                                    ProEdition = "HHERPSC_10_1";
                                }
                                else if (SubValue_3_0.StartsWith("GRASPHHSC105"))  //恒信进销存-V6-订货版
                                {
                                    ProEdition = "HHERPSC_10_5";
                                }
                                else if (SubValue_3_0.StartsWith("GRASPHHSC106"))  //恒信进销存-V6-订货版
                                {
                                    ProEdition = "HHERPSC_10_6";
                                }
                                else if (SubValue_3_0.StartsWith("GRASPHHSC115"))  //恒信进销存-V6-订货版
                                {
                                    ProEdition = "HHERPSC_11_5";
                                }
                                else //恒信进销存-V6-订货版
                                {
                                    ProEdition = "HHERPSC_11_5";//by默认 
                                }
                            }
                            else if (SubValue_3_0.StartsWith("CALMEBEX2HHJ166"))  //恒信进销存-V6-订货版
                            {
                                ProEdition = "HHERPH5_16_6";
                            }
                            else if (SubValue_3_0.StartsWith("CALMEBEX2HHJ170"))   //恒信进销存-V6-订货版
                            {
                                ProEdition = "HHERPH5_17_0";
                            }
                            else if (SubValue_3_0.StartsWith("CALMEBEX2HHJ171"))   //恒信进销存-V6-订货版
                            {
                                ProEdition = "HHERPH5_17_1";
                            }
                            else        //恒信进销存-V6-订货版
                            {
                                ProEdition = "HHERPH5_17_1";//by默认 
                            }
                        }
                    }
                    #endregion
                    //连锁进销存
                    #region
                    else if (Serial == "6" && SubValue_3_0 != "" && SubValue_4_0 != "")
                    {
                        // Serial 6 starts from -1. It keeps -1 when SubValue_4_0 is in none of the
                        // listed groups or when SubValue_3_0 has none of the four known prefixes.
                        ProEdition = "-1";

                        if (SubValue_4_0 == "880")
                        {
                            // Substring(5, 2) reads the two characters after the five-letter
                            // prefix. GJPCW250 gives 25, which passes the threshold of 18 and then
                            // matches GJPCW250 for CMPJ_25_0. A value shorter than seven
                            // characters, or one with non-digits there, throws, and the caller
                            // reports it.
                            if (Convert.ToInt32(SubValue_3_0.Substring(5, 2)) < 18)
                            {
                                ProEdition = "-1";
                            }
                            else if (SubValue_3_0.StartsWith("GJPCW245"))     //连锁进销存-标准版
                            {
                                ProEdition = "CMPJ_24_5";
                            }
                            else if (SubValue_3_0.StartsWith("GJPCW250"))     //连锁进销存-标准版
                            {
                                ProEdition = "CMPJ_25_0";
                            }
                            else if (SubValue_3_0.StartsWith("GJPCW255"))     //连锁进销存-标准版
                            {
                                ProEdition = "CMPJ_25_5";
                            }
                            else if (SubValue_3_0.StartsWith("GJPCW260"))     //连锁进销存-标准版
                            {
                                ProEdition = "CMPJ_26_0";
                            }
                        }
                        else if (new string[] { "2680", "3680", "2180", "3180", "4280", "4180" }.Contains(SubValue_4_0))
                        {
                            ProEdition = "-1";
                            if (Convert.ToInt32(SubValue_3_0.Substring(5, 2)) < 17)  // 连锁进销存 <17 的时候提示
                            {
                                ProEdition = "-1";
                            }
                            else if (SubValue_3_0.StartsWith("GJPCW245"))     //连锁进销存-标准版
                            {
                                ProEdition = "CMBV_24_5";
                            }
                            else if (SubValue_3_0.StartsWith("GJPCW250"))     //连锁进销存-标准版
                            {
                                ProEdition = "CMBV_25_0";
                            }
                            else if (SubValue_3_0.StartsWith("GJPCW255"))     //连锁进销存-标准版
                            {
                                ProEdition = "CMBV_25_5";
                            }
                            else if (SubValue_3_0.StartsWith("GJPCW260"))     //连锁进销存-标准版
                            {
                                ProEdition = "CMBV_26_0";
                            }
                        }
                        else if (new string[] { "4680", "5680", "6680", "7680", "8680", "9680" }.Contains(SubValue_4_0))
                        {
                            ProEdition = "-1";
                            if (Convert.ToInt32(SubValue_3_0.Substring(5, 2)) < 17)  // 连锁进销存 <17 的时候提示
                            {
                                ProEdition = "-1";
                            }
                            else if (SubValue_3_0.StartsWith("GJPCW245"))     //连锁进销存-标准版
                            {
                                ProEdition = "GMBV_24_5";
                            }
                            else if (SubValue_3_0.StartsWith("GJPCW250"))     //连锁进销存-标准版
                            {
                                ProEdition = "GMBV_25_0";
                            }
                            else if (SubValue_3_0.StartsWith("GJPCW255"))     //连锁进销存-标准版
                            {
                                ProEdition = "GMBV_25_5";
                            }
                            else if (SubValue_3_0.StartsWith("GJPCW260"))     //连锁进销存-标准版
                            {
                                ProEdition = "GMBV_26_0";
                            }
                        }
                    }
                    #endregion
                    //TERP
                    #region
                    else if (Serial == "7" && SubValue_3_0 != "" && SubValue_4_0 != "") //T-ERP
                    {
                        ProEdition = "-1";
                        if (SubValue_6_0 == "3")  //TERP-标准版
                        {
                            if (SubValue_3_0.StartsWith("7.0")) //TERP-标准版
                            {
                                ProEdition = "-1";
                            }
                            else if (SubValue_3_0.StartsWith("7.1")) //TERP-标准版
                            {
                                ProEdition = "TTERPS3_7_1";
                            }
                            else if (SubValue_3_0.StartsWith("7.2")) //TERP-标准版
                            {
                                ProEdition = "TTERPS3_7_2";
                            }
                            else if (SubValue_3_0.StartsWith("7.3")) //TERP-标准版
                            {
                                ProEdition = "TTERPS3_7_3";
                            }
                            else if (SubValue_3_0.StartsWith("7.4")) //TERP-标准版
                            {
                                ProEdition = "TTERPS3_7_4";
                            }
                            else       //TERP-标准版
                            {
                                ProEdition = "TTERPS3_7_4"; //by默认
                            }
                        }
                        if (SubValue_6_0 == "1")  //TERP-标准版
                        {
                            if (SubValue_3_0.StartsWith("7.0")) //TERP-标准版
                            {
                                ProEdition = "-1";
                            }
                            else if (SubValue_3_0.StartsWith("7.1")) //TERP-标准版
                            {
                                ProEdition = "TTERPS1_7_1";
                            }
                            else if (SubValue_3_0.StartsWith("7.2")) //TERP-标准版
                            {
                                ProEdition = "TTERPS1_7_2";
                            }
                            else if (SubValue_3_0.StartsWith("7.3")) //TERP-标准版
                            {
                                ProEdition = "TTERPS1_7_3";
                            }
                            else if (SubValue_3_0.StartsWith("7.4")) //TERP-标准版
                            {
                                ProEdition = "TTERPS1_7_4";
                            }
                            else       //TERP-标准版
                            {
                                ProEdition = "TTERPS1_7_4"; //by默认
                            }
                        }
                    }
                    #endregion
                }
                #endregion
            }
            // A serial with no branch above, such as 8, reaches this point with ProEdition still
            // empty.
            return ProEdition;

            #endregion
        }

        #endregion
    }
}
