using DrataRo.CommonControls.UI.DialogService;
using DrataRo.SmartBrowser.DAL.BucketGroupSelector;
using DrataRo.Wpf.UI.Base;
using Prism.Events;

namespace DrataRo.SmartBrowser.UI.ViewModels.Browser
{
    /// <summary>
    /// Keeps the bucket of the library selected in the bucket list and whether it is a cloud one;
    /// favorites apply to cloud buckets only.
    /// </summary>
    public class FavoritesViewModel : ViewModelBase
    {
        private string _bucketId;
        private bool _selectedItemTypeCloud;
        private bool _favoriteButtonVisible;

        /// <summary>
        /// The selected library's bucket id; null when nothing is selected.
        /// </summary>
        public string BucketId
        {
            get => _bucketId;
            private set => SetProperty(ref _bucketId, value);
        }

        /// <summary>
        /// True when the selected library is not stored locally.
        /// </summary>
        public bool SelectedItemTypeCloud
        {
            get => _selectedItemTypeCloud;
            set => SetProperty(ref _selectedItemTypeCloud, value);
        }

        /// <summary>
        /// Set by the main view model from the group and the sign-in.
        /// </summary>
        public bool FavoriteButtonVisible
        {
            get => _favoriteButtonVisible;
            set => SetProperty(ref _favoriteButtonVisible, value);
        }

        public FavoritesViewModel(IEventAggregator eventAggregator, BucketSelector bucketSelector, IMessageDialogService messageDialogService)
        {
        }

        /// <summary>
        /// Remembers the selected library's bucket; null forgets it.
        /// </summary>
        public void SetBucketId(string id)
        {
            BucketId = id;
        }
    }
}
