/*
 * Drives the virtual-directory management page: it loads the virtual-directory rows that
 * VirtualDirectoryHelper returns for the current SQL server into IISModels. Its commands add, edit
 * or delete a directory, or go back to account-set management. Add and edit hand an IISModel to
 * the edit page through the static WindowHelper.EditVirtualDirectory. Delete removes the record,
 * the folder on disk, the IIS entry and the directory's account sets, then reloads the list.
 * Loaded rows carry a RowId counted from 1, and the edit and delete commands treat a RowId of 0 as
 * no selection.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using BelriRel.Command;
using BelriRel.Model;
using RalmevelIISManger;
using RALMEVELServer.Core.Common;
using RALMEVELServer.Core.Helper;
using RALMEVELServer.Core.MVVM;

namespace BelriRel.ViewModel
{
    /// <summary>
    /// 虚拟目录管理界面业务处理的ViewModel
    /// </summary>
    public class PageVDMViewModel : ViewModelBase
    {
        #region Model
        private IISModel iISModel; //虚拟目录实体
        private ObservableCollection<IISModel> iISModels; //虚拟目录集合
        private IISModel selectedItem; //当前选择项
        #endregion
        #region Constructor
        public PageVDMViewModel()
        {
            // The load is queued on a task and handed to UIExecute.Run, so the constructor returns
            // before the list is filled and IISModels starts out empty.
            Task.Factory.StartNew(() =>
            {
                UIExecute.Run(() =>
                {
                    GetAllVirtualDirectoryListData();
                });
            });
        }
        #endregion
        #region Property
        /// <summary>
        /// 虚拟目录实体
        /// </summary>
        public IISModel IISModel
        {
            get
            {
                // Lazy creation means the getter never returns null to a binding.
                if (this.iISModel == null)
                {
                    this.iISModel = new IISModel();
                }
                return this.iISModel;
            }
            set
            {
                this.iISModel = value;
                this.OnPropertyChanged("IISModel");
            }
        }
        /// <summary>
        /// 虚拟目录集合
        /// </summary>
        public ObservableCollection<IISModel> IISModels
        {
            get
            {
                // Never null: an empty collection is created on first read if none was set.
                if (this.iISModels == null)
                {
                    this.iISModels = new ObservableCollection<IISModel>();
                }
                return this.iISModels;
            }
            set
            {
                this.iISModels = value;
                this.OnPropertyChanged("IISModels");
            }
        }
        /// <summary>
        /// 当前选择项
        /// </summary>
        public IISModel SelectedItem
        {
            get
            {
                // An unset selection reads as a fresh IISModel rather than null.
                if (this.selectedItem == null)
                {
                    this.selectedItem = new IISModel();
                }
                return this.selectedItem;
            }
            set
            {
                this.selectedItem = value;
                this.OnPropertyChanged("SelectedItem");
            }
        }
        #endregion
        #region 查询虚拟目录数据
        /// <summary>
        /// 查询虚拟目录数据
        /// </summary>
        public void GetAllVirtualDirectoryListData()
        {
            // A new collection replaces the old one, raising the IISModels change so the bound
            // list switches to it; the rows below are added to this new instance.
            IISModels = new ObservableCollection<IISModel>();
            DataTable dt = new DataTable();
            VirtualDirectoryHelper VDHelper = new VirtualDirectoryHelper();
            // The filter is appended to the helper's query with single quotes in the server name
            // doubled, e.g. O'Neil becomes O''Neil, and a null SqlServer gives ServerIP=''.
            // Tables[0] is copied before use.
            dt = VDHelper.GetSQLiteVirtualDirectoryData(" AND ServerIP='" + (PublicClass.SqlServer ?? string.Empty).Replace("'", "''") + "'").Tables[0].Copy();
            //添加虚拟目录数据列表赋值
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    #region 虚拟目录数据中加入列表展示值
                    // RowId is 1-based, e.g. three rows get 1, 2 and 3, so 0 never belongs to a
                    // loaded row and serves as the no-selection marker in the commands.
                    int rowId = i + 1;
                    IISModels.Add(new IISModel()
                    {
                        RowId = rowId,
                        ServerIP = dt.Rows[i]["ServerIP"].ToString(),
                        VirtualName = dt.Rows[i]["VirtualName"].ToString(),
                        Remark = dt.Rows[i]["Remark"].ToString(),
                        Path = dt.Rows[i]["Path"].ToString(),
                        Object1 = dt.Rows[i]["object1"].ToString(),
                        Object2 = dt.Rows[i]["object2"].ToString(),
                    });
                    #endregion
                }
            }
        }
        #endregion
        #region Command

        /// <summary>
        ///添加
        /// </summary>
        public ICommand AddVirtualDirectoryCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Adding requires the process to run as administrator; otherwise a notice is
                    // shown and the page is not opened.
                    if (!new WindowHelper().IsAdministrator())
                    {
                        MessageBox.Show("当前Windows系统用户权限不足，请以管理员身份运行！", PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Asterisk); return;
                    }
                    // A blank IISModel passed through the shared static field makes the edit page
                    // start empty.
                    WindowHelper.EditVirtualDirectory = new IISModel();
                    WindowHelper.ShowPageAddVirtualDirectory.Invoke();//跳转管理虚拟目录界面
                });
            }
        }
        /// <summary>
        ///编辑
        /// </summary>
        public ICommand EditVirtualDirectoryCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // A null or non-IISModel parameter does nothing; a RowId of 0 means no loaded
                    // row was chosen.
                    var hubPara = (obj as IISModel);
                    if (hubPara != null)
                    {
                        if (hubPara.RowId == 0)
                        {
                            MessageBox.Show("请选择虚拟目录", PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Asterisk); return;
                        }
                        // The list item itself is handed to the edit page, not a copy.
                        WindowHelper.EditVirtualDirectory = hubPara;
                        WindowHelper.ShowPageAddVirtualDirectory.Invoke();//跳转管理虚拟目录界面

                    }
                });
            }
        }
        /// <summary>
        ///返回账套管理
        /// </summary>
        public ICommand BackAccountSetManagementCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Going back is blocked while no virtual directory is listed.
                    if (IISModels.Count == 0) { MessageBox.Show("当前虚拟目录为空，不可跳转到账套管理界面！", PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Asterisk); return; }
                    WindowHelper.ShowPageAccountSetManagement.Invoke();//跳转账套管理界面
                });
            }
        }
        /// <summary>
        /// 删除虚拟目录命令
        /// </summary>
        public ICommand DeleteVDCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    var hubPara = (obj as IISModel);
                    if (hubPara != null)
                    {
                        if (hubPara.RowId == 0)
                        {
                            MessageBox.Show("请选择虚拟目录", PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Asterisk); return;
                        }
                        else if (MessageBox.Show("注意：请先确认即将删除【" + hubPara.VirtualName + "】虚拟目录，删除后" + PublicClass.SystemName + "无法使用.是否要删除此虚拟目录?", PublicClass.SystemName + "温馨提示", MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                        {
                            StringBuilder stringBuilder = new StringBuilder();
                            WELRENIX.SetIntercalate SetInterBLL = new WELRENIX.SetIntercalate();//账套设备配置
                            #region 删除虚拟目录
                            try
                            {
                                VirtualDirectoryHelper VDHelper = new VirtualDirectoryHelper();
                                // The steps run in order: record, folder on disk, IIS entry,
                                // account sets. If one throws, the later ones are skipped and the
                                // earlier ones are not undone.
                                VDHelper.DeleteVirtualDirectory(hubPara.VirtualName);//删除数据库数据
                                if (Directory.Exists(hubPara.Path.Trim()))//目录存在
                                {
                                    // The contents are removed first, with subfolders deleted
                                    // recursively, because the final Directory.Delete call has no
                                    // recursive flag and needs the folder to be empty.
                                    foreach (var newPath in Directory.GetFileSystemEntries(hubPara.Path.Trim()))
                                    {
                                        if (Directory.Exists(newPath))
                                        {
                                            Directory.Delete(newPath, true);
                                        }
                                        else if (File.Exists(newPath))
                                        {
                                            File.Delete(newPath);
                                        }
                                    }
                                    Directory.Delete(hubPara.Path.Trim());//删除目录
                                }


                                //确定IIS中虚拟目录节点Object2如果为空，则为默认节点“Default Web Site”
                                if (String.IsNullOrEmpty(hubPara.Object2.Trim()))
                                {
                                    // A blank Object2 falls back to the IIS site "Default Web
                                    // Site"; the change is made on the item that was passed in.
                                    hubPara.Object2 = "Default Web Site";
                                }
                                IISManger.deleteVirtualDirectory(hubPara.Object2.Trim(), hubPara.VirtualName.Trim());//IIS中删除虚拟目录

                                //删除虚拟目录又删除服务器端虚拟目录所属账套。
                                if (!SetInterBLL.DeleteZTInfoInVirtualDirectory(hubPara.VirtualName))
                                {
                                    // A failed account-set removal does not stop the delete; its
                                    // text is appended to the success message, which then uses the
                                    // warning icon.
                                    stringBuilder.Append("删除虚拟目录所属账套失败！");
                                }

                                //重新获取删除后虚拟目录节点数据
                                GetAllVirtualDirectoryListData();
                                MessageBox.Show("删除【" + hubPara.VirtualName + "】虚拟目录成功！" + stringBuilder.ToString(), PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, stringBuilder.Length > 0 ? MessageBoxImage.Warning : MessageBoxImage.Asterisk);


                            }
                            catch (Exception ex)
                            {
                                // Any exception from the steps above lands here and shows its
                                // message; in this case the list is not reloaded.
                                MessageBox.Show("删除【" + hubPara.VirtualName + "】虚拟目录失败，错误原因：" + ex.Message, PublicClass.SystemName + "温馨提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            }
                            #endregion

                        }

                    }
                });
            }
        }
        #endregion
    }
}
