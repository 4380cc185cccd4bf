using System;
using System.Windows;
using System.Windows.Controls;
using BelriRel.Model;
using BelriRel.ViewModel;
using RALMEVELServer.Core.Common;

namespace BelriRel.Views.Panel
{
    /// <summary>
    /// The account-set page: new and edit open PageAddAccountSet, the set to edit handed over in Storage
    /// under "EditAccountSet".
    /// </summary>
    public partial class PageAccountSetManagement : Page
    {
        public PageAccountSetManagement()
        {
            InitializeComponent();
        }

        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            // Removing any set left from an earlier edit means "EditAccountSet" is present in
            // Storage only when an existing set is being edited.
            Storage.DelData<AccountSetModel>("EditAccountSet");
            NavigationService.Navigate(new Uri("/Views/Panel/PageAddAccountSet.xaml", UriKind.Relative));
        }

        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            AccountSetModel accountSet = ((PageAccountSetManagementViewModel)DataContext).SelectedAccountSet;
            if (accountSet == null)
            {
                MessageBox.Show("请选择账套");
                return;
            }
            // The set is stored before navigating because the page is opened by a plain URI and
            // receives no arguments.
            Storage.SetData("EditAccountSet", accountSet);
            NavigationService.Navigate(new Uri("/Views/Panel/PageAddAccountSet.xaml", UriKind.Relative));
        }
    }
}
