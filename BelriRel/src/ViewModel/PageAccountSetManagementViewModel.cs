/*
 * Lists the account sets that can be deleted and, in IIS mode, the virtual directories that serve
 * them. LoadedCommand runs Load. In port mode, Load lists the account sets straight away. In IIS
 * mode, it fills IISModels from the stored virtual directories of the current SQL Server and picks
 * one; that setter writes PublicClass.VirtualName and reloads the account sets. Loading and
 * deleting both read that shared field, so the chosen directory must be in place before either
 * runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BelriRel.Command;
using BelriRel.Model;
using RALMEVELServer.Core.Helper;
using RALMEVELServer.Core.MVVM;
using WELRENIX;

namespace BelriRel.ViewModel
{
    /// <summary>
    /// View model of the account-set page: the account sets (Ralmevel_Aps_ZT) served by the program's web
    /// host (port mode) or by the chosen virtual directory (IIS mode), and their deletion.
    /// </summary>
    public class PageAccountSetManagementViewModel : ViewModelBase
    {
        private readonly SetIntercalate DAL = new SetIntercalate();
        private IISModel selectedVirtualDirectory;

        public ObservableCollection<AccountSetModel> AccountSets { get; } = new ObservableCollection<AccountSetModel>();
        public ObservableCollection<IISModel> IISModels { get; } = new ObservableCollection<IISModel>();
        public AccountSetModel SelectedAccountSet { get; set; }

        public Visibility VirtualDirectoryVisibility
        {
            get { return PublicClass.IsIISsupported == "true" ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>Choosing a virtual directory makes it PublicClass.VirtualName and lists its account sets.</summary>
        public IISModel SelectedVirtualDirectory
        {
            get { return selectedVirtualDirectory; }
            set
            {
                selectedVirtualDirectory = value;
                OnPropertyChanged("SelectedVirtualDirectory");
                // A null choice, such as when no directory is listed, stores "" and not null, so
                // the queries that read VirtualName always get a string.
                PublicClass.VirtualName = value == null ? string.Empty : value.VirtualName;
                // The reload comes after VirtualName is written because LoadAccountSets takes the
                // directory from that shared field, not from the argument.
                LoadAccountSets();
            }
        }

        public ICommand LoadedCommand
        {
            get { return new DelegateCommand(obj => Load()); }
        }

        public ICommand DeleteAccountSetCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    if (SelectedAccountSet == null)
                    {
                        MessageBox.Show("请选择账套", PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    else if (MessageBox.Show("确认删除账套【" + SelectedAccountSet.ZTName + "】吗？", PublicClass.SystemName + "温馨提示", MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                    {
                        // The account set is deleted by its code, together with the current
                        // virtual directory. The list is reloaded whether or not the deletion
                        // succeeded.
                        bool deleted = DAL.DELZTinfo(SelectedAccountSet.ZTCode, PublicClass.VirtualName);
                        MessageBox.Show(deleted ? "删除账套成功！" : "删除账套失败！", PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        LoadAccountSets();
                    }
                });
            }
        }

        public ICommand DatabaseConfigCommand
        {
            get { return new DelegateCommand(obj => WindowHelper.ShowPageDBConfig()); }
        }

        public ICommand VirtualDirectoryManagementCommand
        {
            get { return new DelegateCommand(obj => WindowHelper.ShowPageVirtualDirectoryManagement()); }
        }

        /// <summary>In IIS mode lists the virtual directories of this server and chooses PublicClass.VirtualName's, else the first.</summary>
        private void Load()
        {
            if (PublicClass.IsIISsupported != "true")
            {
                LoadAccountSets();
                return;
            }
            IISModels.Clear();
            // The server address goes into the filter text with each single quote doubled, so a'b
            // becomes 'a''b'. A null SqlServer gives ServerIP=''.
            DataTable dt = new VirtualDirectoryHelper().GetSQLiteVirtualDirectoryData(" AND ServerIP='" + (PublicClass.SqlServer ?? string.Empty).Replace("'", "''") + "'").Tables[0];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // RowId counts from 1, so the first row gets 1 and 0 keeps its meaning of none or
                // new.
                IISModels.Add(new IISModel { RowId = i + 1, ServerIP = dt.Rows[i]["ServerIP"].ToString(), VirtualName = dt.Rows[i]["VirtualName"].ToString(), Remark = dt.Rows[i]["Remark"].ToString(), Path = dt.Rows[i]["Path"].ToString(), Object1 = dt.Rows[i]["object1"].ToString(), Object2 = dt.Rows[i]["object2"].ToString() });
            }
            // The directory saved in PublicClass.VirtualName is preferred, then the first one.
            // With no rows the setter gets null, which sets VirtualName to "" and still reloads
            // the account sets.
            SelectedVirtualDirectory = IISModels.FirstOrDefault(x => x.VirtualName == PublicClass.VirtualName) ?? IISModels.FirstOrDefault();
        }

        private void LoadAccountSets()
        {
            // The list is emptied before the query, so a failed read leaves the page empty instead
            // of showing the previous directory's account sets.
            AccountSets.Clear();
            try
            {
                // The mode is passed as the raw IsIISsupported string, and in port mode
                // VirtualName is expected to be "".
                DataTable dt = DAL.GetAccountSetData("ZTCode, ZTname, EditionName, SqlDatatBase", PublicClass.VirtualName, true, PublicClass.IsIISsupported);
                foreach (DataRow row in dt.Rows)
                {
                    AccountSets.Add(new AccountSetModel { ZTCode = row["ZTCode"].ToString(), ZTName = row["ZTname"].ToString(), EditionName = row["EditionName"].ToString(), SqlDatatBase = row["SqlDatatBase"].ToString() });
                }
            }
            catch (Exception ex)
            {
                DBUtility.LogHelper.Error("读取账套失败:" + ex.Message);
                MessageBox.Show("读取账套失败：" + ex.Message, PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
    }
}
