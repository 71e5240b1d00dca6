using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Web;
using System.Windows.Input;
using DrataRo.Common.Excecutors.Interfaces;
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.CommonControls.UI.Progress;
using DrataRo.ElementExtentions;
using DrataRo.SmartBrowser.Common.Cloud.Clients;
using DrataRo.SmartBrowser.Common.Cloud.Events;
using DrataRo.SmartBrowser.Common.Cloud.Models;
using DrataRo.SmartBrowser.DAL.BrowserSettingsRepository;
using DrataRo.SmartBrowser.DAL.BucketGroupSelector;
using DrataRo.SmartBrowser.DAL.FamilyManagers;
using DrataRo.SmartBrowser.DAL.LibraryReaders.Cloud;
using DrataRo.SmartBrowser.DAL.XmlLibraryReaders;
using DrataRo.SmartBrowser.DAL.XmlLibraryStatusProviders;
using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.SmartBrowser.Mui;
using DrataRo.SmartBrowser.UI.ViewModels.Browser.HelperViewModels;
using DrataRo.SmartBrowser.UI.ViewModels.Events;
using DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel;
using DrataRo.SmartBrowser.UI.Views.FamiliesBrowses;
using DrataRo.SmartBrowser.UI.Views.Login;
using DrataRo.SmartBrowser.UI.Views.OptionsView;
using DrataRo.Utilities.AppDomainUtils;
using DrataRo.Wpf.UI.Base;
using Prism.Events;

namespace DrataRo.SmartBrowser.UI.ViewModels.Browser
{
    /// <summary>
    /// The browser pane: the bucket group and its libraries, the opened library as a family list
    /// or a tree, and the buttons for search, sign-in and settings. MainControlVm is the part shown
    /// under the toolbar.
    /// </summary>
    public class SmartBrowserMainViewModel : ViewModelBase
    {
        #region Fields

        private IEventAggregator _eventAggregator;
        private IMessageDialogService _messageDialogService;
        private OptionsMainViewModel _optionsVm;
        private CompanyLibraryRepositoryViewModel _companyVm;
        private ISmartBrowserLibraresConfigurationProvider _configurationProvider;
        private IFamiliesXmlLibraryRepositoryFactory _familiesRepositoryFactory;
        private IModifyFamiliesInvoker _modifyFamiliesInvoker;
        private ISortMarkFamiliesNumberer _familiesNumberer;
        private LoginViewModel _loginVm;
        private ApiClient _apiClient;

        private object _mainControlVm;
        private string _searchPhrase;
        private LibraryRepositoryViewModel _selectedFamilyRepository;
        private string _openedFamilyName;
        private bool _isLoggedIn;
        private bool _showTree;
        private List<LibraryLocation> _libraryLocations;

        #endregion

        #region Properties

        /// <summary>
        /// The view model shown under the toolbar: the bucket list, the family list or the tree.
        /// </summary>
        public object MainControlVm
        {
            get => _mainControlVm;
            set => SetProperty(ref _mainControlVm, value);
        }

        /// <summary>
        /// The libraries of the selected bucket group.
        /// </summary>
        public BucketListViewModel BucketListVm { get; private set; }

        /// <summary>
        /// The families of the opened library as a list.
        /// </summary>
        public FamilyListViewModel FamilyListVm { get; private set; }

        /// <summary>
        /// The families of the opened library as a tree.
        /// </summary>
        public FamiliesTreeViewModel FamiliesTreeVm { get; private set; }

        /// <summary>
        /// Loads the chosen types into the project.
        /// </summary>
        public SelectedFamilyViewModel SelectedFamilyVm { get; private set; }

        /// <summary>
        /// Searches the opened library; the quick search box and the search window use it.
        /// </summary>
        public FamilySearchViewModel FamilySearchVM { get; private set; }

        /// <summary>
        /// The bucket groups (Local, Public, Favorites, workspaces) and the selected one.
        /// </summary>
        public BucketSelector BucketSelector { get; private set; }

        /// <summary>
        /// The selected library's bucket, for favorites.
        /// </summary>
        public FavoritesViewModel FavoritesVM { get; private set; }

        /// <summary>
        /// The phrase typed in the search box while the bucket list is shown. Local libraries are
        /// filtered by name; cloud buckets are asked for again with the phrase.
        /// </summary>
        public string SearchPhrase
        {
            get => _searchPhrase;
            set
            {
                if (SetProperty(ref _searchPhrase, value) && MainControlVm is BucketListViewModel)
                {
                    RefreshBucketList(!BucketSelector.IsLocal);
                }
            }
        }

        /// <summary>
        /// The library chosen in the bucket list; Open reads it.
        /// </summary>
        public LibraryRepositoryViewModel SelectedFamilyRepository
        {
            get => _selectedFamilyRepository;
            set => SetProperty(ref _selectedFamilyRepository, value);
        }

        /// <summary>
        /// The caption of the opened library.
        /// </summary>
        public string OpenedFamilyName
        {
            get => _openedFamilyName;
            set => SetProperty(ref _openedFamilyName, value);
        }

        /// <summary>
        /// True while a cloud user is signed in.
        /// </summary>
        public bool IsLoggedIn
        {
            get => _isLoggedIn;
            set => SetProperty(ref _isLoggedIn, value);
        }

        /// <summary>
        /// Whether an opened library is shown as a tree rather than as a list.
        /// </summary>
        public bool ShowTree
        {
            get => _showTree;
            set
            {
                if (SetProperty(ref _showTree, value) && !(MainControlVm is BucketListViewModel) && MainControlVm != null)
                {
                    ShowFamiliesView();
                }
            }
        }

        public RelayCommand BackToBucketsCommand { get; private set; }
        public RelayCommand SettingsCommand { get; private set; }
        public RelayCommand ManageLibrariesCommand { get; private set; }
        public RelayCommand LoginCommand { get; private set; }
        public RelayCommand LogoutCommand { get; private set; }
        public RelayCommand SearchCommand { get; private set; }
        public RelayCommand ModifyFamiliesCommand { get; private set; }
        public RelayCommand SortMarkCommand { get; private set; }

        #endregion

        #region Constructors

        public SmartBrowserMainViewModel(SmartBrowserType browserType,
            IEventAggregator eventAggregator,
            IExecutor<Action> taskExecutor,
            DocumentContainer document,
            IMessageDialogService messageDialogService,
            IProgressDialogService progressDialogService,
            OptionsMainViewModel optionsVm,
            CompanyLibraryRepositoryViewModel companyVm,
            ISmartBrowserLibraresConfigurationProvider configurationProvider,
            IFamiliesXmlLibraryRepositoryFactory familiesRepositoryFactory,
            IXmlLibrarySynchronizationStatusProvider librarySyncStatusProvider,
            FamiliesTreeViewModel familiesTreeVm,
            FamilyListViewModel familyListVm,
            SelectedFamilyViewModel selectedFamilyVm,
            FamilySearchViewModel familySearchVm,
            IModifyFamiliesInvoker modifyFamiliesInvoker,
            ISortMarkFamiliesNumberer familiesNumberer,
            LoginViewModel loginVm,
            FavoritesViewModel favoritesVm,
            BucketSelector bucketSelector,
            ApiClient apiClient)
        {
            _eventAggregator = eventAggregator;
            _messageDialogService = messageDialogService;
            _optionsVm = optionsVm;
            _companyVm = companyVm;
            _configurationProvider = configurationProvider;
            _familiesRepositoryFactory = familiesRepositoryFactory;
            FamiliesTreeVm = familiesTreeVm;
            FamilyListVm = familyListVm;
            SelectedFamilyVm = selectedFamilyVm;
            FamilySearchVM = familySearchVm;
            _modifyFamiliesInvoker = modifyFamiliesInvoker;
            _familiesNumberer = familiesNumberer;
            _loginVm = loginVm;
            FavoritesVM = favoritesVm;
            BucketSelector = bucketSelector;
            _apiClient = apiClient;

            BucketListVm = new BucketListViewModel(this);

            BackToBucketsCommand = new RelayCommand(o => ExecuteBackToBucketsCommand());
            SettingsCommand = new RelayCommand(o => ExecuteSettingsCommand());
            ManageLibrariesCommand = new RelayCommand(o => ExecuteManageLibrariesCommand());
            LoginCommand = new RelayCommand(o => ExecuteLoginCommand());
            LogoutCommand = new RelayCommand(o => ExecuteLogoutCommand());
            SearchCommand = new RelayCommand(o => ExecuteSearchCommand());
            ModifyFamiliesCommand = new RelayCommand(o => ExecuteModifyFamiliesCommand());
            SortMarkCommand = new RelayCommand(o => ExecuteSortMarkCommand());

            // The options screen asks for the bucket list after it changed or removed libraries.
            _eventAggregator.GetEvent<BucketsListViewEvent>().Subscribe(OnBucketsListViewRequested);
            _eventAggregator.GetEvent<OnLoginEvent<User>>().Subscribe(OnLogin);
            _eventAggregator.GetEvent<OnLogoutEvent>().Subscribe(OnLogout);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Called once when the pane has loaded: selects the Local group and shows its libraries.
        /// </summary>
        public override void ViewLoaded()
        {
            BucketSelector.SetLocalFirst();
            IsLoggedIn = _apiClient?.CurrentUser != null;
            FavoriteButtonVisibilityChecker();
            ShowBucketsListView();
            RefreshBucketList(true);
        }

        /// <summary>
        /// When the pointer comes back to the pane and the opened library's file was changed in the
        /// meantime, the library is read again.
        /// </summary>
        public void SmartBrowserMainView_MouseEnter(object sender, MouseEventArgs e)
        {
            ReloadIfModified();
        }

        /// <summary>
        /// Reads the opened library again when its file changed since it was read.
        /// </summary>
        public void ReloadIfModified()
        {
            try
            {
                if (SelectedFamilyRepository != null && !(MainControlVm is BucketListViewModel) && SelectedFamilyRepository.WasFileModified())
                {
                    OpenSelectedLibrary();
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Favorites apply to cloud buckets of a signed-in user only.
        /// </summary>
        public void FavoriteButtonVisibilityChecker()
        {
            FavoritesVM.FavoriteButtonVisible = IsLoggedIn && BucketSelector.SelectedBucket != null && !BucketSelector.IsLocal;
        }

        /// <summary>
        /// Shows the libraries of the selected group.
        /// </summary>
        public void ShowBucketsListView()
        {
            MainControlVm = BucketListVm;
        }

        /// <summary>
        /// Fills the bucket list for the selected group. With reload the libraries are read again
        /// (the local configuration, or the cloud with the search phrase); without it the last list
        /// read is filtered by the phrase.
        /// </summary>
        public void RefreshBucketList(bool reload)
        {
            try
            {
                if (reload || _libraryLocations == null)
                {
                    _libraryLocations = ReadLibraryLocations();
                }

                IEnumerable<LibraryLocation> shown = _libraryLocations;
                if (BucketSelector.IsLocal && !string.IsNullOrWhiteSpace(SearchPhrase))
                {
                    shown = shown.Where(l => l.StorageName?.IndexOf(SearchPhrase, StringComparison.OrdinalIgnoreCase) >= 0);
                }

                BucketListVm.Buckets = new ObservableCollection<LibraryRepositoryViewModel>(
                    shown.Select(l => new LibraryRepositoryViewModel(l, _familiesRepositoryFactory.Construct(l))));
            }
            catch
            {
                BucketListVm.Buckets = new ObservableCollection<LibraryRepositoryViewModel>();
            }
        }

        /// <summary>
        /// Reads SelectedFamilyRepository and shows its families, as a list or a tree. A library of
        /// the Local group becomes the active one.
        /// </summary>
        public void OpenSelectedLibrary()
        {
            var repository = SelectedFamilyRepository;
            if (repository == null)
            {
                return;
            }

            try
            {
                List<oFamily> families = repository.Load(true);
                if (BucketSelector.IsLocal)
                {
                    _configurationProvider.SetActive(repository.LibLocation);
                }

                FamilyListVm.SetFamilies(families);
                FamiliesTreeVm.SetFamilies(families);
                FamilySearchVM.SetFamilies(families);
                ShowFamiliesView();
                // The box held the library search; it now searches the families.
                ClearSearchPhrase();
            }
            catch (Exception ex)
            {
                _messageDialogService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                    SmartBrowserMui.GetString("messageLibraryNotRead", "The library could not be read.") + Environment.NewLine + ex.Message);
            }
        }

        #endregion

        #region Private methods

        private List<LibraryLocation> ReadLibraryLocations()
        {
            if (BucketSelector.IsLocal)
            {
                return _configurationProvider.Provide()?.AvailableLibraries?.ToList() ?? new List<LibraryLocation>();
            }

            var filter = new BucketFilter(new CloudReader()).SetQuery(HttpUtility.ParseQueryString(BucketSelector.SelectedBucket.query));
            filter.Search(SearchPhrase ?? string.Empty);
            return filter.results;
        }

        private void ShowFamiliesView()
        {
            MainControlVm = ShowTree ? (object)FamiliesTreeVm : FamilyListVm;
        }

        /// <summary>
        /// Empties the search box without asking for the bucket list again.
        /// </summary>
        private void ClearSearchPhrase()
        {
            _searchPhrase = null;
            OnPropertyChanged(nameof(SearchPhrase));
        }

        private void ExecuteBackToBucketsCommand()
        {
            ShowBucketsListView();
            ClearSearchPhrase();
            RefreshBucketList(true);
        }

        private void OnBucketsListViewRequested()
        {
            ShowBucketsListView();
            RefreshBucketList(true);
        }

        private void OnLogin(User user)
        {
            IsLoggedIn = true;
            FavoriteButtonVisibilityChecker();
        }

        private void OnLogout()
        {
            IsLoggedIn = false;
            FavoriteButtonVisibilityChecker();
            // The selector went back to Local; the list follows it.
            ShowBucketsListView();
            RefreshBucketList(true);
        }

        private void ExecuteSettingsCommand()
        {
            new FullOptionsMainView(new FullOptionsMainViewModel(_optionsVm, _companyVm)).ShowDialog();
            // Libraries may have been added, changed or removed.
            ShowBucketsListView();
            RefreshBucketList(true);
        }

        /// <summary>
        /// The window of the create / connect / manage steps; Settings keeps the single-page and
        /// company options.
        /// </summary>
        private void ExecuteManageLibrariesCommand()
        {
            new BrowserOptionsMainViewNew(_optionsVm).ShowDialog();
            ShowBucketsListView();
            RefreshBucketList(true);
        }

        private void ExecuteLoginCommand()
        {
            new LoginView(_loginVm).ShowDialog();
        }

        private void ExecuteLogoutCommand()
        {
            try
            {
                _apiClient.Logout();
            }
            catch (Exception ex)
            {
                _messageDialogService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), ex.Message);
            }
        }

        private void ExecuteSearchCommand()
        {
            new FamilySearchMainView(FamilySearchVM).Show();
        }

        private void ExecuteModifyFamiliesCommand()
        {
            if (SelectedFamilyRepository == null)
            {
                return;
            }

            _modifyFamiliesInvoker.Invoke(SelectedFamilyRepository.LibLocation, FamilyListVm.Selected?.ToList() ?? new List<oFamily>());
            OpenSelectedLibrary();
        }

        private void ExecuteSortMarkCommand()
        {
            if (SelectedFamilyRepository == null)
            {
                return;
            }

            _familiesNumberer.Renumber(SelectedFamilyRepository.Repository);
            OpenSelectedLibrary();
        }

        #endregion
    }
}
