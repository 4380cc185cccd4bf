/*
 * Page for creating or editing an IIS virtual directory. It lists the IIS sites, builds the
 * physical path from the directory name, and checks the input. When editing, Save first removes
 * the old directory from the helper store, from disk and from IIS, and renames it in the account
 * set records. Then it creates the IIS virtual directory, creates the folder, extracts the server
 * files into it, and stores the record. WindowHelper.EditVirtualDirectory supplies the edited
 * record, and a RowId of 0 means a new one. Page_Loaded copies the old values into fields that
 * Save uses during teardown.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using WELRENIX;
using BelriRel.Command;
using RALMEVELServer.Core.Helper;
using System.Management;
using System.IO;

namespace BelriRel.Views.Panel
{
    /// <summary>
    /// PageAddVirtualDirectory.xaml 的交互逻辑
    /// </summary>
    public partial class PageAddVirtualDirectory : Page
    {
        private DBUtility.DESEncrypt des = new DBUtility.DESEncrypt();
        private WindowHelper WH = new WindowHelper();
        /// <summary>
        /// These hold the edited record's old values, captured in Page_Loaded. They stay empty when
        /// adding.
        /// </summary>
        private string VirtualName = string.Empty;
        private string Path = string.Empty;
        private string Remark = string.Empty;
        private string Object2 = string.Empty;
        public PageAddVirtualDirectory()
        {
            InitializeComponent();
            // The view model is built from the record being edited, or from the empty one used for
            // a new directory.
            this.DataContext = new ViewModel.PageAVDViewModel(WindowHelper.EditVirtualDirectory);
        }
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the page is shown again. The index guard stops the site
            // list being filled twice.
            if (cbWebSiteName.SelectedIndex == -1)
            {
                GetAllSiteList();
                if (WindowHelper.EditVirtualDirectory.RowId != 0)
                {
                    VirtualName = WindowHelper.EditVirtualDirectory.VirtualName;
                    Path = WindowHelper.EditVirtualDirectory.Path;
                    Remark = WindowHelper.EditVirtualDirectory.Remark;
                    Object2 = WindowHelper.EditVirtualDirectory.Object2;
                }
                else {
                    cbWebSiteName.SelectedIndex = 0;
                }
            }
        }
        /// <summary>
        /// 获取网站列表
        /// </summary>
        private void GetAllSiteList()
        {
            // Each site name is added as a string item.
            ArrayList list = RalmevelIISManger.IISManger.GetAllSite();
            if (list.Count > 0)
            {
                foreach (string item in list)
                {
                    cbWebSiteName.Items.Add(item);
                }
            }
            else
            {
                // With no sites the combo box stays empty, so Save later stops at the "select a
                // site" check.
                MessageBox.Show("请先在IIS中添加一个站点");
                return;
            }
        }
        /// <summary>
        /// 设置物理目录
        /// </summary>
        private void TxtVDName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // For example, a BaseDirectory of "C:\App\Bin\" trims to "C:\App\Bin", its parent
                // is "C:\App", and the name "abc" gives "C:\App\虚拟目录\abc". With no backslash,
                // Substring(0, -1) throws and the exception is rethrown.
                string BaseInstallPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\');
                this.txtPhysicalPath.Text = BaseInstallPath.Substring(0, BaseInstallPath.LastIndexOf('\\')) + "\\虚拟目录\\" + this.txtVDName.Text.ToString().Trim();
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (this.txtVDName.Text == "")
            {
                MessageBox.Show("虚拟目录名不能为空!",PublicClass.SystemName+"温馨提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // A letter followed by 0 to 255 word characters, so at most 256 in all. In .NET, \w
            // also matches non-ASCII letters and digits after the first character.
            System.Text.RegularExpressions.Regex Robot = new System.Text.RegularExpressions.Regex("^[a-zA-Z]\\w{0,255}$");
            if (!Robot.IsMatch(this.txtVDName.Text.Trim()))
            {
                MessageBox.Show("虚拟目录名只能输入字母、数字、下划线且开头必须为字母!", PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (this.txtCorporateName.Text.Trim().Length == 0)
            {
                MessageBox.Show("请输入公司名称!", PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // SelectedValue is null when no site is selected, including when the list is empty.
            if (cbWebSiteName.SelectedValue == null)
            {
                MessageBox.Show("请选择网站!", PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            WELRENIX.Install Ins = new WELRENIX.Install();
            string isAgainEdit = "虚拟目录创建成功！";
            SetIntercalate DAL = new WELRENIX.SetIntercalate();
            BelriRel.Model.IISModel Model = new BelriRel.Model.IISModel
            {
                ServerIP = PublicClass.SqlServer,
                VirtualName = this.txtVDName.Text.Trim(),
                Path = this.txtPhysicalPath.Text.Trim(),
                Remark = this.txtCorporateName.Text.Trim(),
                Object1 = RALMEVELVersionClass.SerVer+"_"+ RALMEVELVersionClass.SerEdition,
                Object2 = cbWebSiteName.SelectedValue.ToString(),
            };
            try
            {
                VirtualDirectoryHelper VHelper = new VirtualDirectoryHelper();
                //判断目标目录是否存在
                if (Directory.Exists(Model.Path) && !(WindowHelper.EditVirtualDirectory.RowId != 0 && string.Equals(Model.Path, Path, StringComparison.OrdinalIgnoreCase)))
                {
                    MessageBox.Show("当前虚拟目录存在相同的名称,请检查！", PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                // Teardown order: helper record, folder contents, folder, IIS entry, and then the
                // account set references.
                if (WindowHelper.EditVirtualDirectory.RowId != 0)
                {
                    VHelper.DeleteVirtualDirectory(VirtualName);
                    if (Directory.Exists(Path))
                    {
                        // Subfolders are deleted recursively and files one by one. The folder is
                        // then empty, so the non-recursive Directory.Delete can remove it.
                        string[] fileList = Directory.GetFileSystemEntries(Path);
                        foreach (string file in fileList)
                        {
                            if (Directory.Exists(file))
                            {
                                Directory.Delete(file, true);
                            }
                            else if (File.Exists(file))
                            {
                                File.Delete(file);
                            }
                        }
                        Directory.Delete(Path);
                    }
                    // A blank old site name falls back to "Default Web Site".
                    if (string.IsNullOrEmpty(Object2))
                    {
                        Object2 = "Default Web Site";
                    }
                    RalmevelIISManger.IISManger.deleteVirtualDirectory(Object2, VirtualName);
                    // Renames the old directory name to the new one in the account set records. If
                    // this fails, the old directory has already been removed from disk and IIS.
                    bool b = DAL.EditZTInfoInVirtualDirectory(VirtualName, Model.VirtualName);
                    if (!b)
                    {
                        MessageBox.Show("数据库数据修改失败,请检查！", PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    else {
                        // "1" marks an edit, so the final message says modified instead of
                        // offering another add.
                        isAgainEdit = "1";
                    }

                }
                //创建虚拟目录
                RalmevelIISManger.returnValue reV
                   = RalmevelIISManger.IISManger.createVirtualDirectory(cbWebSiteName.SelectedValue.ToString().Trim(), this.txtVDName.Text.Trim(), Model.Path);
                if (reV != RalmevelIISManger.returnValue.success)
                {
                    MessageBox.Show("创建虚拟目录失败,请检查Internet 信息服务(IIS)管理器中是否有同名程应用池或虚拟目录！", PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                //创建物理目录
                this.Dispatcher.Invoke(new Action(() => {
                    System.IO.Directory.CreateDirectory(Model.Path);
                    WindowHelper.UnZipWlttyServer(Model.Path);
                }));

                // The record is stored only after the IIS creation and extraction have succeeded.
                VHelper.AddVirtualDirectory(Model);
                if (isAgainEdit.Equals("1"))
                {
                    MessageBox.Show("修改成功！", PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    // "No" opens the management page. "Yes" stays here to add another.
                    if (MessageBox.Show("新增成功，是否继续新增虚拟目录？", PublicClass.SystemName + "温馨提示", MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.No)
                    {
                        WindowHelper.ShowPageVirtualDirectoryManagement();
                    }
                }
            }
            catch (Exception ex)
            {
                // The text matched is the Windows (Chinese) message for a missing file, which is
                // taken to mean the server zip package is absent.
                if (ex.Message.Contains("系统找不到指定的文件"))
                {
                    MessageBox.Show("请检查云帆易工单安装目录下是否存在【wltygdServer.zip】这个压缩文件！", PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else {
                    MessageBox.Show("创建虚拟目录失败," + ex.Message, PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }

    }
}
