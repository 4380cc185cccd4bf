/*
 * Backs a page that holds one IIS virtual directory model, passed in at construction and exposed
 * as a bindable property that raises a change notice when set. The back command opens the virtual
 * directory management page through WindowHelper.
 */
using System.Windows;
using System.Windows.Input;
using BelriRel.Command;
using BelriRel.Model;
using RALMEVELServer.Core.Common;
using RALMEVELServer.Core.Helper;
using RALMEVELServer.Core.MVVM;

namespace BelriRel.ViewModel
{
    public class PageAVDViewModel : ViewModelBase
    {

        #region 构造函数
        public PageAVDViewModel(IISModel Model)
        {
            this.IISModel = Model;
        }
        #endregion

        #region +第二种方式获取添加删除虚拟目录

        IISModel _iISModel;
        public IISModel IISModel
        {
            get { return _iISModel; }
            set { _iISModel = value; base.OnPropertyChanged("IISModel"); }
        }

        public ICommand AddVirtualDirectoryCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                });
            }
        }

        public ICommand BackVDMCommand
        {
            get
            {
                // Each read of this getter builds a new DelegateCommand, and the command ignores
                // its parameter.
                return new DelegateCommand((obj) =>
                {
                    WindowHelper.ShowPageVirtualDirectoryManagement();
                });
            }
        }
        #endregion

    }
}
