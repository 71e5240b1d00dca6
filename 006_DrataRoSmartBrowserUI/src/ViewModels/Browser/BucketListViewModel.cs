using System.Collections.ObjectModel;
using DrataRo.SmartBrowser.UI.ViewModels.Browser.HelperViewModels;
using DrataRo.Wpf.UI.Base;

namespace DrataRo.SmartBrowser.UI.ViewModels.Browser
{
    /// <summary>
    /// The libraries (buckets) of the selected group, shown by BucketListView. Opening one shows its
    /// families.
    /// </summary>
    public class BucketListViewModel : ViewModelBase
    {
        private ObservableCollection<LibraryRepositoryViewModel> _buckets = new ObservableCollection<LibraryRepositoryViewModel>();

        /// <summary>
        /// The screen this list belongs to; the view sets the chosen library on it.
        /// </summary>
        public SmartBrowserMainViewModel MainViewModel { get; private set; }

        /// <summary>
        /// One item per library of the group.
        /// </summary>
        public ObservableCollection<LibraryRepositoryViewModel> Buckets
        {
            get => _buckets;
            set => SetProperty(ref _buckets, value);
        }

        public BucketListViewModel(SmartBrowserMainViewModel mainViewModel)
        {
            MainViewModel = mainViewModel;
        }

        /// <summary>
        /// Opens MainViewModel.SelectedFamilyRepository.
        /// </summary>
        public void Open()
        {
            MainViewModel.OpenSelectedLibrary();
        }
    }
}
