/*
 * Turns the bucket list's selection into state on the shared main view model. A plain selection
 * change only records the bucket ID and whether the bucket is local or cloud on the favorites
 * model. The mouse handler does the same, then also makes the bucket the opened family repository,
 * sets its storage name as the opened name and calls Open on the list view model.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using DrataRo.SmartBrowser.UI.ViewModels.Browser;
using DrataRo.SmartBrowser.UI.ViewModels.Browser.HelperViewModels;

namespace DrataRo.SmartBrowser.UI.Views.FamiliesBrowses
{
    /// <summary>
    /// Interaction logic for BucketListView.xaml
    /// </summary>
    public partial class BucketListView : UserControl
    {
        public BucketListView()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception) { }
        }

        private void OpenSelectedBucketChanged(object sender, MouseButtonEventArgs e)
        {
            ChangeSelectedBucket(true);
        }

        private void SelectedBucketSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ChangeSelectedBucket(false);
        }

        /// <summary>
        /// The open flag is true from the mouse handler and false from a selection change. The
        /// selected item is cast to LibraryRepositoryViewModel, so the list must hold only that
        /// type.
        /// </summary>
        private void ChangeSelectedBucket(bool open)
        {
            var vm = DataContext as BucketListViewModel;
            if (DataContext == null) return;
            var item = Bucketslb.SelectedItem;

            if (item != null)
            {
                vm.MainViewModel.FavoritesVM.SetBucketId(((LibraryRepositoryViewModel)item).LibLocation.ID);
                if (open)
                {
                    vm.MainViewModel.SelectedFamilyRepository = ((LibraryRepositoryViewModel)item);

                    vm.MainViewModel.OpenedFamilyName = ((LibraryRepositoryViewModel)item).LibLocation.StorageName;
                    vm.Open();
                }

                // Any storage type other than Local counts as cloud for the favorites model.
                if (((LibraryRepositoryViewModel)item).LibLocation.StorageType == Models.BrowserSettings.LibraryStorageType.Local)
                {
                    vm.MainViewModel.FavoritesVM.SelectedItemTypeCloud = false;
                }
                else
                {
                    vm.MainViewModel.FavoritesVM.SelectedItemTypeCloud = true;
                }

            }
        }
    }
}
