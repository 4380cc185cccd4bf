/*
 * Page for adding or editing an account set: it checks the name, database and version, then picks
 * one of three save paths. A new account set is checked against the count limit and created
 * through DoWork. An edited one whose database or edition changed is re-initialised through
 * DoWork. An edited one with only a new name gets a direct record update.
 * WindowHelper.EditAccountSet is null when adding and holds the record when editing, so it decides
 * the path. DoWork runs Helper.TaskRest on a BackgroundWorker and writes the record only when that
 * returns "0".
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Data;
using System.Diagnostics;
using System.ComponentModel;
using BelriRel.Command;

namespace BelriRel.Views.Panel
{
    /// <summary>
    /// PageAddAccountSet.xaml 的交互逻辑
    /// </summary>
    public partial class PageAddAccountSet : Page
    {
        /// <summary>
        /// Replaced with a new worker on every DoWork call.
        /// </summary>
        private BackgroundWorker bgMeet;
        /// <summary>
        /// Data access used for the duplicate-name check, the account set count and the add and
        /// update calls.
        /// </summary>
        private WELRENIX.SetIntercalate DAL = new WELRENIX.SetIntercalate();
        private BelriRel.Command.WindowHelper Helper = new WindowHelper();
        /// <summary>
        /// Both are fields, so a value set on one Save click stays for the next click on the same
        /// page. An empty SelectedAccountSet sends Save down the new-account-set path.
        /// </summary>
        private string AccountSetName = string.Empty;
        private string SelectedAccountSet = string.Empty;
        public PageAddAccountSet()
        {
            InitializeComponent();
            // Sets the virtual-directory row before any save.
            IsIISsupported();
            this.tbSelectVersionTip.Text = "┃输入账套后，请选择正确的数据库和"+ RALMEVELServer.Core.Helper.PublicClass.SystemName + "版本";
            this.tbVersionInterface.Text = RALMEVELServer.Core.Helper.PublicClass.SystemName + "版本接口";
        }
        /// <summary>
        /// 是否支持IIS
        /// </summary>
        public void IsIISsupported() {
            // Only the exact string "false" hides the row. Save only checks the virtual directory
            // for the exact string "true", so any other value shows the row but skips that check.
            if (RALMEVELServer.Core.Helper.PublicClass.IsIISsupported == "false") {
                // A zero height collapses the grid row, so no empty space is left where the
                // controls were.
                RowDef.Height = new GridLength(0);
                SPOptVirtualDirectory.Visibility = System.Windows.Visibility.Collapsed;
            }
            else {
                RowDef.Height = new GridLength(80);
                SPOptVirtualDirectory.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (RALMEVELServer.Core.Helper.PublicClass.IsIISsupported== "true") {
                    // Opening the virtual-directory page does not return from this handler, so the
                    // checks below still run.
                    if (cbOptVirtualDirectory.SelectedIndex == -1 || string.IsNullOrEmpty(cbOptVirtualDirectory.SelectedValue.ToString()))
                    {
                        WindowHelper.ShowPageAddVirtualDirectory();
                    }
                }
                // The check uses the untrimmed text: a name of only spaces passes here and then
                // fails the pattern below.
                if (string.IsNullOrEmpty(txtAccountSetName.Text))
                {
                    MessageBox.Show("账套名称不能为空请重新输入!", RALMEVELServer.Core.Helper.PublicClass.SystemName+"温馨提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                // One or more characters from the CJK range 4e00–9fa5, underscore, ASCII letters
                // or digits. For example, "账套_01" matches and "a-b" does not.
                System.Text.RegularExpressions.Regex Robot = new System.Text.RegularExpressions.Regex("^[\u4e00-\u9fa5_a-zA-Z0-9]+$");
                if (!Robot.IsMatch(txtAccountSetName.Text.Trim()))
                {
                    MessageBox.Show("账套名称只有能数字,字母,汉字组成", RALMEVELServer.Core.Helper.PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                // A version must be selected and the database must not be the placeholder item
                // "请选择数据库".
                if (cbRALMEVELVersionList.SelectedIndex == -1 || string.IsNullOrEmpty(cbRALMEVELVersionList.SelectedValue.ToString()) || cbCalmebexDBList.SelectedValue.ToString().Equals("请选择数据库"))
                {
                    MessageBox.Show("请先选择对接版本!", RALMEVELServer.Core.Helper.PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                // The casts require the combo boxes to hold these view-model item types.
                string   dbName= ((ViewModel.PageAddAccountSetViewModel.CalmebexDbModel)cbCalmebexDBList.SelectedItem).DbName.ToString();
                string   ZTCode=string.Empty;
                string   ZTName = txtAccountSetName.Text.ToString().Trim();
                string   EditionTypeVlues = ((ViewModel.PageAddAccountSetViewModel.WLTVersionDataModel)cbRALMEVELVersionList.SelectedItem).TypeNum.ToString();
                string   EditionName = ((ViewModel.PageAddAccountSetViewModel.WLTVersionDataModel)cbRALMEVELVersionList.SelectedItem).ProEdition.ToString();
                string   ShowEditionName = cbRALMEVELVersionList.Text.ToString().Trim();
                // These globals are set before the duplicate and limit checks, so they keep the
                // new values even when Save returns early.
                RALMEVELServer.Core.Helper.PublicClass.SqlDbs = dbName;
                RALMEVELServer.Core.Helper.PublicClass.EditionName = EditionName;
                // Editing with an unchanged name skips the duplicate check, because the name would
                // match its own record.
                if (WindowHelper.EditAccountSet != null && WindowHelper.EditAccountSet.ZTName == ZTName)
                {
                    AccountSetName= ZTName;
                    SelectedAccountSet = WindowHelper.EditAccountSet.SqlDatatBase;
                }
                else if (DAL.GetezistList(ZTName))
                {
                    MessageBox.Show("账套名已存在请重新输入!", RALMEVELServer.Core.Helper.PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                else if (WindowHelper.EditAccountSet != null)
                {
                    AccountSetName = ZTName;
                    SelectedAccountSet = WindowHelper.EditAccountSet.SqlDatatBase;
                }
                // New account set: the current count must stay below AccountControls. With a count
                // of 5 and a limit of 5, the message shows and nothing is created.
                if (string.IsNullOrEmpty(SelectedAccountSet)) {
                    DataTable dt = DAL.GetAccountSetData("COUNT(*)", RALMEVELServer.Core.Helper.PublicClass.VirtualName, false, RALMEVELServer.Core.Helper.PublicClass.IsIISsupported);
                    if (Convert.ToInt32(dt.Rows[0][0]) >= Convert.ToInt32(RALMEVELServer.Core.Helper.PublicClass.AccountControls))
                    {
                        MessageBox.Show("当前数据库已有账套【" + dt.Rows[0][0].ToString() + "个】，已达到账套上限！", RALMEVELServer.Core.Helper.PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    // New sets get a fresh GUID code and type "1", so DoWork calls AddZTinfo.
                    ZTCode = RALMEVELServer.Core.Helper.InstallData.CreateAccountSetGUID();
                    DoWork("1", ZTCode, ZTName, EditionTypeVlues, EditionName, ShowEditionName, dbName, RALMEVELServer.Core.Helper.PublicClass.VirtualName);
                }
                else if (SelectedAccountSet != dbName || WindowHelper.EditAccountSet.EditionName!= EditionName)
                {
                    DoWork("0", WindowHelper.EditAccountSet.ZTCode, ZTName, EditionTypeVlues, EditionName, ShowEditionName, dbName, RALMEVELServer.Core.Helper.PublicClass.VirtualName);
                }
                else {
                    if (DAL.UpdateZTinfo(WindowHelper.EditAccountSet.ZTCode, ZTName, EditionTypeVlues, EditionName, ShowEditionName, dbName, RALMEVELServer.Core.Helper.PublicClass.VirtualName))
                    {
                        if (MessageBox.Show("账套修改成功", RALMEVELServer.Core.Helper.PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Information) == MessageBoxResult.OK)
                        {
                            NavigationService.GetNavigationService(this).Navigate(new Uri(@"/Views/Panel/PageAccountSetManagement.xaml", UriKind.Relative));
                        }
                    }
                    else
                    {
                        MessageBox.Show("账套修改失败", RALMEVELServer.Core.Helper.PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 初始化环境
        /// </summary>
        public void DoWork(string type, string ZTCode, string ZTName, string EditionTypeVlues, string EditionName, string ShowEditionName,string dbs,string VirtualName)
        {
            // ReturnValues is captured by both lambdas. The completed handler reads what DoWork
            // stored in it.
            bgMeet = new BackgroundWorker();
            string ReturnValues = string.Empty;
            bgMeet.WorkerReportsProgress = true;
            bgMeet.DoWork += (s, es) =>
            {
                // DoWork runs on a pool thread, so the busy indicator must be set through the
                // Dispatcher.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    _busyIndicator.IsBusy = true;
                }));
                // "0" means success. Any other string is shown to the user as the failure message.
                ReturnValues = Helper.TaskRest();
            };
            //当线程完成了它的工作
            bgMeet.RunWorkerCompleted += (s, es) =>
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    _busyIndicator.IsBusy = false;
                }));
                string Tip = string.Empty;
                // The record is added or updated only after TaskRest succeeds.
                if (ReturnValues == "0")
                {
                    bool b = false;
                    // "1" adds the record. Any other type updates the existing one.
                    if (type == "1")
                    {
                        b = this.DAL.AddZTinfo(ZTCode, ZTName, EditionTypeVlues, EditionName, ShowEditionName,dbs, VirtualName);
                    }
                    else {
                        b = this.DAL.UpdateZTinfo(ZTCode, ZTName, EditionTypeVlues, EditionName, ShowEditionName, dbs, VirtualName);
                    }
                    if (b)
                    {
                        // The page navigates back to account set management before the success
                        // message is shown.
                        NavigationService.GetNavigationService(this).Navigate(new Uri(@"/Views/Panel/PageAccountSetManagement.xaml", UriKind.Relative));
                        Tip = "系统初始化成功！";
                    }
                    else
                    {
                        Tip = "系统初始化更新账套表失败！";
                    }
                }
                else
                {
                    Tip = ReturnValues;
                }
                MessageBox.Show(Tip, RALMEVELServer.Core.Helper.PublicClass.SystemName+"温馨提示", MessageBoxButton.OK, MessageBoxImage.Information);

            };
            bgMeet.RunWorkerAsync();

        }
        /// <summary>
        /// 取消
        /// </summary>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Leaves without saving anything.
            NavigationService.GetNavigationService(this).Navigate(new Uri(@"/Views/Panel/PageAccountSetManagement.xaml", UriKind.Relative));
        }

        /// <summary>
        /// 打开文档地址
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            string targetURL = "http://help.vendor.example/docs/App/Api/财贸API对接说明.html";//这里改为要访问的网址
            // In cmd, "&" separates commands, so it is caret-escaped, and a space would split the
            // argument, so it becomes %20.
            targetURL = targetURL.Replace("&", "^&").Replace(" ", "%20");//将'&'和' '空格替换成cmd中的显示方式
            try
            {
                // The link opens through cmd's start command with no console window. Any failure
                // to start is ignored.
                Process.Start(new System.Diagnostics.ProcessStartInfo("cmd", "/c start " + targetURL) { UseShellExecute = false, CreateNoWindow = true });
            }
            catch { }
        }
    }
}
