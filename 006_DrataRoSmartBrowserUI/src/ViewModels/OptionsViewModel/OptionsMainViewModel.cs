/*
 * A WPF view model for the options window that lists the configured family libraries and creates,
 * synchronizes, backs up, deletes and removes them. Each library is either a local XML file or a
 * cloud bucket whose storage location is a URL. The configuration is loaded from a repository, and
 * its libraries are grouped by storage location. A chain of setters then cascades: group,
 * available libraries, active library, then extra-files and families folders. Commands change the
 * settings, save them, reload them through LoadSettings and ask the library tree to refresh.
 * Paired local and cloud properties share backing fields, and IsCloud decides which of each pair
 * is live.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using DrataRo.Common.Excecutors.AppDomainBasedStatic;
using DrataRo.Common.Services.Caching;
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.Repository.Data.Xml.Implemantations;
using DrataRo.Repository.Repositories;
using DrataRo.Repository.Repositories.Implementations;
using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.SmartBrowser.Common.Cloud.Clients;
using DrataRo.SmartBrowser.Common.Cloud.Events;
using DrataRo.SmartBrowser.Common.Cloud.Misc;
using DrataRo.SmartBrowser.Common.Cloud.Models;
using DrataRo.SmartBrowser.Common.Cloud.Utilities;
using DrataRo.SmartBrowser.Common.Constants;
using DrataRo.SmartBrowser.DAL.LibraryReaders.RfaFilesReader;
using DrataRo.SmartBrowser.DAL.RfaReaders;
using DrataRo.SmartBrowser.DAL.XmlDataReaders.User;
using DrataRo.SmartBrowser.DAL.XmlInformationReaders;
using DrataRo.SmartBrowser.DAL.XmlLibraryReaders;
using DrataRo.SmartBrowser.DAL.XmlLibraryStatusProviders;
using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.SmartBrowser.Mui;
using DrataRo.SmartBrowser.UI.Common.Enums;
using DrataRo.SmartBrowser.UI.ViewModels.Browser;
using DrataRo.SmartBrowser.UI.ViewModels.Events;
using DrataRo.Utilities;
using DrataRo.Utilities.AppDomainUtils;
using DrataRo.Utilities.WebUtils;
using DrataRo.Wpf.UI.Base;
using Prism.Events;
using System.IO;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    /// <summary>
    /// The navigation and side panels are built with this instance passed in, so they read and
    /// drive its properties directly. Every property change also re-queries six commands'
    /// availability through the handler registered in InitializeHandlers.
    /// </summary>
    public class OptionsMainViewModel : ViewModelErrorInfoBase
    {
        /// <summary>
        /// Stands in for the library image when a local library's information section has no image
        /// of its own.
        /// </summary>
        private string _defaultLocalImage = "pack://application:,,,/DrataRo.SmartBrowser.UI;component/Resources/localDefault.png";

        /// <summary>
        /// Set from outside this class; nothing here reads it back.
        /// </summary>
        private Visibility _visibleAvailableButtons;
        /// <summary>
        /// EnableOptionButton and IfNullEnableOptionButton are set together by
        /// SetOptionButtonsEnabled. Removing the last library from the list also clears
        /// EnableOptionButton.
        /// </summary>
        private bool _enableOptionButton = true;
        private bool _ifNullEnableOptionButton = true;

        //Local - Network - Cloud
        private bool _isApplyEnabled;
        private bool _isLocal;
        private bool _isNetwork;
        /// <summary>
        /// Every cloud-versus-local decision in this class reads this flag through IsCloudStorage,
        /// not the storage type of the active library.
        /// </summary>
        private bool _isCloud;
        /// <summary>
        /// Set to true once ExecuteLoadExistingCommand has saved, reloaded and read the newly
        /// chosen library.
        /// </summary>
        private bool _newLibCreated;

        /// <summary>
        /// ResetLibSelectionButtonsBackground rewrites these three colours when the window returns
        /// to the main view.
        /// </summary>
        private string _backgroundColorForLocal = "#A0C3D1";
        private string _backgroundColorForNetwork = "#F6F6F6";
        private string _backgroundColorForCloud = "#F6F6F6";

        //Workspaces in combo box
        private List<Workspace> _workspaces;
        /// <summary>
        /// Its _id is passed to the bucket-name validation and stored as the WorkspaceId of a newly
        /// built cloud library.
        /// </summary>
        private Workspace _selectedWorkspace;

        //Right panel Library Information
        private XmlInformationViewModel _libraryInformationVm;
        /// <summary>
        /// Created with the XML version in the constructor and handed to the library reader in
        /// CallReader. GetLibraryInformation replaces it with the section read from a local file.
        /// </summary>
        private XmlInformation _libInformation;
        private bool _libInformationReadOnly = true;

        //Services
        private IMessageDialogService _messageService;
        private IExistingLibraryLocationProvider _existingLibraryLocationProvider;
        private IXmlInformationProvider _xmlInformationProvider;
        private IRepository<BrowserLibrariesConfiguration> _settingsRepository;
        /// <summary>
        /// The loaded configuration, holding AvailableLibraries and ActiveLibraryID. The group view
        /// models hold the same LibraryLocation objects, so editing an active library also edits
        /// its entry here.
        /// </summary>
        private BrowserLibrariesConfiguration _settings;
        private IXmlLibrarySynchronizationStatusProvider _librarySyncStatusProvider;
        private ILibraryReader _libraryReader;

        private List<GroupedLibraryLocationViewModel> _groupedLibraryLocations;
        /// <summary>
        /// Shared backing field of SelectedGroupedLibraryLocations and
        /// SelectedCloudLibraryLocations. Each of those exposes it only in its own mode.
        /// </summary>
        private GroupedLibraryLocationViewModel _selectedGroupedLibraryLocations;

        /// <summary>
        /// Holds both local and cloud libraries of the selected group; AvailableLibraryLocations
        /// and AvailableCloudLocations filter it by whether the storage location is a URL.
        /// </summary>
        private List<LibraryLocation> _availableLibraryLocations;
        /// <summary>
        /// Shared backing field of ActiveLibraryLocation and ActiveCloudLocation.
        /// </summary>
        private LibraryLocation _activeLibraryLocation;
        /// <summary>
        /// Computed by the synchronization status provider when the active library changes. It is
        /// also passed to the reader during a synchronization.
        /// </summary>
        private LibraryStatus _librarySynchronizationStatus;

        //Extra Files & Families ComboBoxes
        private List<string> _extraFilesLocations;
        /// <summary>
        /// Some methods find a folder here and also set it on the settings entry, so the two are
        /// not always the same.
        /// </summary>
        private string _activeExtraFilesLocation;
        private ObservableCollection<string> _familiesLocations;
        private string _activeFamiliesLocation;

        //     Cloud
        private string _storageLibraryLocationText;
        /// <summary>
        /// Shared by StorageLibraryNameText and StorageCloudNameText. It is also the name
        /// CallReader uses to build paths and bucket URLs.
        /// </summary>
        private string _storageLibraryNameText;
        private string _extraFilesLocationText;
        private string _familiesLocationText;
        private string _additionalFolderNameText;

        /// <summary>
        /// Name, workspace and cloud-flag changes in New state all go through this one instance.
        /// Each call hands it the validation first and then the refresh of
        /// CreateNewLibNextCommand's availability.
        /// </summary>
        private Debouncer _storageLibraryNameTextDebouncer = new Debouncer(400);

        //Browser Library Location Config
        private IRepository<BrowserLibraryLocation> _browserLibraryLocationRepository;
        /// <summary>
        /// Null when the repository is missing or loads nothing. While null,
        /// BrowserLibraryLocationType ignores assignments.
        /// </summary>
        private BrowserLibraryLocation _browserLibraryLocationConfig;
        private BrowserLibraryType _browserLibraryLocationType;

        //Storage and Libraries Location
        private ObservableCollection<StorageLoacationViewModel> _storageLocations;
        private ObservableCollection<StorageLoacationViewModel> _selectedStorageLocations;

        private bool _libraryNameEnabledMode = true;

        private FamilyListViewModel _familyListViewModel;
        private Visibility _workspaceSelectionVisibility = Visibility.Collapsed;
        private Visibility _locationPathSelectionVisibility;
        private IEventAggregator _eventAggregator;
        private Visibility _sharingNetworkLibVisibility;
        private Visibility _pngLocationPathSelectionVisibility;
        private Visibility _dwfCreationVisibility;
        private Visibility _libraryExistValidationVisibility = Visibility.Collapsed;
        private Visibility _locationExistValidationVisibility = Visibility.Collapsed;
        private Visibility _pngLocationExistValidationVisibility = Visibility.Collapsed;
        private Visibility _elementsExistValidationVisibility = Visibility.Collapsed;
        private Visibility _removeLocalFromListVisibility;
        private Visibility _removeShareCloudVisibility;
        /// <summary>
        /// Kept so BackToMain can restore the tree as the navigation view. Commands use it to
        /// refresh the tree's storage locations after the library list changes.
        /// </summary>
        private LibraryTreeViewModel _libraryTreeVM;
        private INavigationViewModel _navigationVm;
        private ISideOptionsViewModel _sideOptionsVm;
        private bool _hideCloudSelection;
        /// <summary>
        /// Set by SaveLibraryInformation from CopyImageToPngLocation before either save path runs.
        /// It is null when the editor's image file does not exist.
        /// </summary>
        private string _imageToUpdate { get; set; }
        public Visibility VisibleAvailableButtons
        {
            get => _visibleAvailableButtons;
            set => SetProperty(ref _visibleAvailableButtons, value);
        }
        public bool EnableOptionButton
        {
            get => _enableOptionButton;
            set => SetProperty(ref _enableOptionButton, value);
        }
        public bool IfNullEnableOptionButton
        {
            get => _ifNullEnableOptionButton;
            set => SetProperty(ref _ifNullEnableOptionButton, value);
        }

        private bool _enabledManageButton = true;
        private bool _enabledQuickUpdateButton = true;
        private bool _enableOptionButtonIfNotCloud = true;
        public bool EnabledManageButton { get => _enabledManageButton; set => SetProperty(ref _enabledManageButton, value); }
        public bool EnabledQuickUpdateButton { get => _enabledQuickUpdateButton; set => SetProperty(ref _enabledQuickUpdateButton, value); }
        public bool EnableOptionButtonIfNotCloud { get => _enableOptionButtonIfNotCloud; set => SetProperty(ref _enableOptionButtonIfNotCloud, value); }
        public bool PreventEnterLibraryText { get => _preventEnterLibraryText; set => SetProperty(ref _preventEnterLibraryText, value); }
        /// <summary>
        /// BackToMain resets this to true through the field, not the property.
        /// </summary>
        private bool _preventEnterLibraryText = true;
        public bool IsApplyEnabled
        {
            get => _isApplyEnabled;
            set => SetProperty(ref _isApplyEnabled, value);
        }
        public bool IsLocal
        {
            get => _isLocal;
            set => SetProperty(ref _isLocal, value);
        }
        public bool IsNetwork
        {
            get => _isNetwork;
            set => SetProperty(ref _isNetwork, value);
        }
        /// <summary>
        /// When a new library is being created, switching to cloud mode re-validates the typed name
        /// as a bucket name.
        /// </summary>
        public bool IsCloud
        {
            get => _isCloud;
            set
            {
                SetProperty(ref _isCloud, value);

                if (State == OptionsMainVMState.New && _isCloud)
                {
                    _storageLibraryNameTextDebouncer.Debounce(() =>
                    {
                        ValidateStorageLibraryNameText();
                    },
                        () =>
                        {
                            CreateNewLibNextCanExecuteChanged();
                        });
                }
            }
        }
        public bool NewLibCreated
        {
            get => _newLibCreated;
            set
            {
                SetProperty(ref _newLibCreated, value);
            }
        }
        public string BackgroundColorForLocal
        {
            get => _backgroundColorForLocal;
            set => SetProperty(ref _backgroundColorForLocal, value);
        }

        public string BackgroundColorForNetwork
        {
            get => _backgroundColorForNetwork;
            set => SetProperty(ref _backgroundColorForNetwork, value);
        }

        public string BackgroundColorForCloud
        {
            get => _backgroundColorForCloud;
            set => SetProperty(ref _backgroundColorForCloud, value);
        }

        //Right Panel - Library Information
        public List<Workspace> Workspaces
        {
            get => _workspaces;
            set => SetProperty(ref _workspaces, value);
        }

        /// <summary>
        /// Bucket-name validation takes the workspace id, so a new workspace re-validates the name
        /// in New state and cloud mode.
        /// </summary>
        public Workspace SelectedWorkspace
        {
            get => _selectedWorkspace;
            set
            {
                SetProperty(ref _selectedWorkspace, value);

                if (State == OptionsMainVMState.New && _isCloud)
                {
                    _storageLibraryNameTextDebouncer.Debounce(() =>
                    {
                        ValidateStorageLibraryNameText();
                    },
                        () =>
                        {
                            CreateNewLibNextCanExecuteChanged();
                        });
                }
            }
        }

        public XmlInformationViewModel LibraryInformationVm
        {
            get => _libraryInformationVm;
            set => SetProperty(ref _libraryInformationVm, value);
        }

        public XmlInformation LibInformation
        {
            get => _libInformation;
            set => SetProperty(ref _libInformation, value);
        }

        public bool LibInformationReadOnly
        {
            get => _libInformationReadOnly;
        }

        //Browser settings
        private SmartBrowserType _browserType = SmartBrowserType.RevitAdonInsertMenu;
        public SmartBrowserType BrowserType
        {
            get => _browserType;
            set => SetProperty(ref _browserType, value);
        }
        /// <summary>
        /// True for only three of the browser types; it is computed on each read from the type
        /// given to the constructor or set later.
        /// </summary>
        public bool LibraryTypeSelectionVisibility
        {
            get => (_browserType == SmartBrowserType.RevitAdonCLI ||
                    _browserType == SmartBrowserType.RevitAdonEdit ||
                    _browserType == SmartBrowserType.RevitAdonOpen);
        }

        public IMessageDialogService MessageService
        {
            get => _messageService;
            set => SetProperty(ref _messageService, value);
        }
        public BrowserLibrariesConfiguration Settings
        {
            get => _settings;
            set => SetProperty(ref _settings, value);
        }
        public List<GroupedLibraryLocationViewModel> GroupedLibraryLocations
        {
            get => _groupedLibraryLocations;
            set => SetProperty(ref _groupedLibraryLocations, value);
        }
        /// <summary>
        /// Reads as null and ignores writes in cloud mode. A write also replaces
        /// AvailableLibraryLocations with the group's libraries, or null when the group is null.
        /// </summary>
        public GroupedLibraryLocationViewModel SelectedGroupedLibraryLocations
        {
            get
            {
                if (IsCloudStorage()) { return null; };
                return _selectedGroupedLibraryLocations;
            }
            set
            {
                if (IsCloudStorage()) { return; };
                SetProperty(ref _selectedGroupedLibraryLocations, value);
                AvailableLibraryLocations = _selectedGroupedLibraryLocations?.Libraries;
            }
        }

        /// <summary>
        /// The cloud twin of SelectedGroupedLibraryLocations. A write stores the group's libraries
        /// straight into the field, so no change is raised for the lists. It then makes the first
        /// library active through ActiveCloudLocation.
        /// </summary>
        public GroupedLibraryLocationViewModel SelectedCloudLibraryLocations
        {
            get
            {
                if (!IsCloudStorage()) { return null; };
                return _selectedGroupedLibraryLocations;
            }
            set
            {
                if (!IsCloudStorage()) { return; };
                SetProperty(ref _selectedGroupedLibraryLocations, value);
                _availableLibraryLocations = _selectedGroupedLibraryLocations?.Libraries;
                ActiveCloudLocation = _availableLibraryLocations?.FirstOrDefault();
            }
        }
        /// <summary>
        /// Each read builds a new list that leaves out entries whose storage location is a valid
        /// URL, while null stays null. Adding to the returned list therefore doesn't change the
        /// backing list, but its elements are the same objects.
        /// </summary>
        public List<LibraryLocation> AvailableLibraryLocations
        {
            get => (_availableLibraryLocations == null) ? _availableLibraryLocations : _availableLibraryLocations
                .Where(w => !URLUtils.IsValidURL(w.StorageLocation))
                .Select(s => s).ToList();
            set => SetProperty(ref _availableLibraryLocations, value);
        }
        /// <summary>
        /// The URL-only view of the same backing list. Writes are ignored outside cloud mode.
        /// </summary>
        public List<LibraryLocation> AvailableCloudLocations
        {            
            get => (_availableLibraryLocations == null) ? _availableLibraryLocations : _availableLibraryLocations
                .Where(w => URLUtils.IsValidURL(w.StorageLocation))
                .Select(s => s).ToList();
            set
            {
                if (IsCloudStorage())
                {
                    SetProperty(ref _availableLibraryLocations, value);
                }
            }
        }
        /// <summary>
        /// Changing the active library selects the first extra-files folder and recomputes the sync
        /// status, which is None when there is no provider. Families are only replaced when the new
        /// library has a families list; otherwise the previous folders stay listed.
        /// </summary>
        public LibraryLocation ActiveLibraryLocation
        {
            get => _activeLibraryLocation;
            set
            {
                SetProperty(ref _activeLibraryLocation, value);
                ExtraFilesLocations = _activeLibraryLocation?.ExtraFilesLocations;
                if (_activeLibraryLocation?.FamiliesLocations != null)
                {
                    FamiliesLocations = new ObservableCollection<string>(_activeLibraryLocation?.FamiliesLocations);
                }
                LibrarySynchronizationStatus = _librarySyncStatusProvider?.Provide(new LibraryStatusProviderArgs(value)) ?? LibraryStatus.None;
            }
        }
        /// <summary>
        /// Reads as null unless the active library's storage location is a valid URL.
        /// </summary>
        public LibraryLocation ActiveCloudLocation
        {
            get
            {
                if (!URLUtils.IsValidURL(_activeLibraryLocation?.StorageLocation)) { return null; };
                return _activeLibraryLocation;
            }
            set
            {
                // The early return also ends the re-entry this setter can start through
                // StorageCloudLocationText, which selects a group that sets ActiveCloudLocation
                // again. It returns too when both IDs are null.
                if (_activeLibraryLocation?.ID == value?.ID) { return; };
                // Outside cloud mode the value is not stored, yet the steps below still run on the
                // current active library.
                if (IsCloudStorage())
                {
                    SetProperty(ref _activeLibraryLocation, value);
                }
                // For a typed name "tiles" this gives SBApiUrl + "/buckets/tiles". When no name is
                // typed, the active library's StorageName is used.
                var cloudLocation = GlobalConstants.SBApiUrl + "/buckets/" + (_storageLibraryNameText ?? _activeLibraryLocation?.StorageName);
                if (StorageCloudLocationText != cloudLocation || cloudLocation != _activeLibraryLocation?.StorageName)
                {
                    StorageCloudLocationText = cloudLocation;
                }
                ExtraFilesLocations = _activeLibraryLocation?.ExtraFilesLocations;
                // Unlike ActiveLibraryLocation, this always replaces the families list. A library
                // without folders gives an empty one.
                FamiliesLocations = new ObservableCollection<string>(_activeLibraryLocation?.FamiliesLocations ?? new List<string>());
                LibrarySynchronizationStatus = _librarySyncStatusProvider?.Provide(new LibraryStatusProviderArgs(_activeLibraryLocation)) ?? LibraryStatus.None;
            }
        }
        public LibraryStatus LibrarySynchronizationStatus
        {
            get => _librarySynchronizationStatus;
            set => SetProperty(ref _librarySynchronizationStatus, value);
        }
        /// <summary>
        /// Assigning a list makes its first entry active, or null for an empty or null list.
        /// </summary>
        public List<string> ExtraFilesLocations
        {
            get => _extraFilesLocations;
            set
            {
                SetProperty(ref _extraFilesLocations, value);
                ActiveExtraFilesLocation = _extraFilesLocations?.FirstOrDefault();
            }
        }
        public string ActiveExtraFilesLocation
        {
            get => _activeExtraFilesLocation;
            set => SetProperty(ref _activeExtraFilesLocation, value);
        }
        /// <summary>
        /// Same first-entry rule as ExtraFilesLocations. Clear and Add on the existing collection
        /// do not re-select the active folder.
        /// </summary>
        public ObservableCollection<string> FamiliesLocations
        {
            get => _familiesLocations;
            set
            {
                SetProperty(ref _familiesLocations, value);
                ActiveFamiliesLocation = _familiesLocations?.FirstOrDefault();
            }
        }
        public string ActiveFamiliesLocation
        {
            get => _activeFamiliesLocation;
            set => SetProperty(ref _activeFamiliesLocation, value);
        }

        //Storage and Families Editing Controls
        public string StorageLibraryLocationText
        {
            get
            {
                if (IsCloudStorage()) { return string.Empty; };
                return _storageLibraryLocationText;
            }
            set
            {
                SetProperty(ref _storageLibraryLocationText, value?.Trim());

                if (_groupedLibraryLocations?.Any(x => x.StorageLocation == _storageLibraryLocationText) == true)
                {
                    SelectedGroupedLibraryLocations = _groupedLibraryLocations.Find(x => x.StorageLocation == _storageLibraryLocationText);
                }

                OnPropertyChanged();
            }
        }

        //Storage and Families Editing Controls
        public string StorageCloudLocationText
        {
            get
            {
                if (!IsCloudStorage()) { return string.Empty; };
                return _storageLibraryLocationText;
            }
            set
            {
                SetProperty(ref _storageLibraryLocationText, value?.Trim());

                if (_groupedLibraryLocations?.Any(x => x.StorageLocation == _storageLibraryLocationText) == true)
                {
                    SelectedCloudLibraryLocations = _groupedLibraryLocations.Find(x => x.StorageLocation == _storageLibraryLocationText);
                }

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The getter has a side effect: outside New state, an empty name is filled from the active
        /// library's StorageName and kept. In New state it stays empty, so a new library starts
        /// unnamed.
        /// </summary>
        public string StorageLibraryNameText
        {
            get
            {
                if (string.IsNullOrEmpty(_storageLibraryNameText) && State != OptionsMainVMState.New )
                {
                    if (!string.IsNullOrEmpty(_activeLibraryLocation?.StorageName))
                    {
                        _storageLibraryNameText = _activeLibraryLocation?.StorageName;
                    }
                }    
                return _storageLibraryNameText;
            }
            set
            {
                SetProperty(ref _storageLibraryNameText, value?.Trim());

                // AvailableLibraryLocations lists only non-URL entries, so only a local library of
                // the selected group can become active here.
                if (AvailableLibraryLocations?.Any(x => x.StorageName == _storageLibraryNameText) == true)
                {
                    ActiveLibraryLocation = AvailableLibraryLocations.Find(x => x.StorageName == _storageLibraryNameText);
                    OnPropertyChanged(nameof(ActiveLibraryLocation));
                }
                
                OnPropertyChanged();

                if (State == OptionsMainVMState.New && _isCloud)
                {
                    _storageLibraryNameTextDebouncer.Debounce(() =>
                    {
                        ValidateStorageLibraryNameText();                        
                    },
                        () =>
                        {
                            CreateNewLibNextCanExecuteChanged(); 
                        });
                }
            }
        }

        /// <summary>
        /// Only a non-empty name in cloud mode is checked against the bucket rules. Otherwise the
        /// name is reported valid with no errors.
        /// </summary>
        void ValidateStorageLibraryNameText()
        {
            ICollection<string> errors = null;
            bool isValid = true;
            if (IsCloud && !string.IsNullOrEmpty(_storageLibraryNameText))
            {
                isValid = BucketUtility.ValidateBucketByName(_storageLibraryNameText, SelectedWorkspace?._id, ref errors);
            }
            ChangeErrors(nameof(StorageLibraryNameText), isValid, errors);
        }
        /// <summary>
        /// CreateNewLibNextCommand is not created in InitializeCommands, so the null-conditional
        /// call skips the refresh while it is unset.
        /// </summary>
        public void CreateNewLibNextCanExecuteChanged()
        {
            CreateNewLibNextCommand?.OnCanExecuteChanged();
        }

        /// <summary>
        /// Reads as empty outside cloud mode. Writing a name activates the cloud library of that
        /// name, selects the group with that bucket URL, or points the location text at the URL a
        /// new bucket would have.
        /// </summary>
        public string StorageCloudNameText
        {
            get
            {
                if (!IsCloudStorage()) { return string.Empty; };
                return _storageLibraryNameText;
            }
            set
            {
                SetProperty(ref _storageLibraryNameText, value?.Trim());
                // Only an entry with a different name is activated, which avoids repeating the
                // cascade for the library already active.
                if (AvailableCloudLocations?.Any(x => x.StorageName == _storageLibraryNameText) == true)
                {
                    if (ActiveCloudLocation?.StorageName != _storageLibraryNameText)
                    {
                        ActiveCloudLocation = AvailableCloudLocations.Find(x => x.StorageName == _storageLibraryNameText);
                        OnPropertyChanged(nameof(ActiveCloudLocation));
                    }
                }
                else
                {
                    // An empty name gives an empty location, so clearing the name also clears the
                    // cloud location text.
                    var storageLocation = string.IsNullOrEmpty(_storageLibraryNameText) ? string.Empty : GlobalConstants.SBApiUrl + "/buckets/" + _storageLibraryNameText;
                    var cloud = GroupedLibraryLocations?.Find(x => URLUtils.IsValidURL(x.StorageLocation) && x.StorageLocation == storageLocation);

                    if (cloud != null)                    
                    {
                        SelectedCloudLibraryLocations = cloud;
                    }
                    else
                    {
                        // Clearing the group first means the location text below names a bucket
                        // that isn't in the list yet.
                        SelectedCloudLibraryLocations = null;
                        StorageCloudLocationText = storageLocation;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A typed path that matches a listed folder becomes the active extra-files folder. A path
        /// not in the list leaves the active one unchanged.
        /// </summary>
        public string ExtraFilesLocationText
        {
            get => _extraFilesLocationText;
            set
            {
                SetProperty(ref _extraFilesLocationText, value?.Trim());

                if (ExtraFilesLocations?.Any(x => x == _extraFilesLocationText) == true)
                {
                    ActiveExtraFilesLocation = ExtraFilesLocations.Find(x => x == _extraFilesLocationText);
                }

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Same as ExtraFilesLocationText, but matched against the families list.
        /// </summary>
        public string FamiliesLocationText
        {
            get => _familiesLocationText;
            set
            {
                SetProperty(ref _familiesLocationText, value?.Trim());

                if (FamiliesLocations?.Any(x => x == _familiesLocationText) == true)
                {
                    ActiveFamiliesLocation = FamiliesLocations.FirstOrDefault(x => x == _familiesLocationText);
                }

                OnPropertyChanged();
            }
        }

        public string AdditionalFolderNameText
        {
            get => _additionalFolderNameText;
            set
            {
                SetProperty(ref _additionalFolderNameText, value?.Trim());
            }
        }

        //Browser Library Location Config
        public BrowserLibraryType BrowserLibraryLocationType
        {
            get => _browserLibraryLocationType;
            set
            {
                if (_browserLibraryLocationConfig == null) { return; }
                SetProperty(ref _browserLibraryLocationType, value);
                _browserLibraryLocationConfig.BrowserLibraryType = value;
            }
        }

        //Storage and Families Selection
        public ObservableCollection<StorageLoacationViewModel> StorageLocations
        {
            get => _storageLocations;
            set => SetProperty(ref _storageLocations, value);
        }
        public ObservableCollection<StorageLoacationViewModel> SelectedStorageLocations
        {
            get => _selectedStorageLocations;
            set => SetProperty(ref _selectedStorageLocations, value);
        }

        public FamilyListViewModel FamilyListViewModel
        {
            get => _familyListViewModel;
            set => SetProperty(ref _familyListViewModel, value);
        }

        public IEventAggregator EventAggregator { get => _eventAggregator; set => _eventAggregator = value; }
        public INavigationViewModel NavigationVm { get => _navigationVm; set => SetProperty(ref _navigationVm, value); }
        public ISideOptionsViewModel SideOptionsVm { get => _sideOptionsVm; set => SetProperty(ref _sideOptionsVm, value); }
        /// <summary>
        /// Defaults to Edit, and BackToMain sets it back to Edit. New turns on bucket-name
        /// validation and stops StorageLibraryNameText from filling itself in.
        /// </summary>
        public OptionsMainVMState State { get; set; } = OptionsMainVMState.Edit;
        public bool LibraryNameEnabledMode
        {
            get => _libraryNameEnabledMode;
            set => SetProperty(ref _libraryNameEnabledMode, value);
        }
        public Visibility WorkspaceSelectionVisibility
        {
            get => _workspaceSelectionVisibility;
            set => SetProperty(ref _workspaceSelectionVisibility, value);
        }

        public Visibility LocationPathSelectionVisibility { get => _locationPathSelectionVisibility; set => SetProperty(ref _locationPathSelectionVisibility, value); }
        public Visibility SharingNetworkLibVisibility  { get => _sharingNetworkLibVisibility; set => SetProperty(ref _sharingNetworkLibVisibility, value); }
        public Visibility PngLocationPathSelectionVisibility  { get => _pngLocationPathSelectionVisibility; set => SetProperty(ref _pngLocationPathSelectionVisibility, value); }
        public Visibility DwfCreationVisibility  { get => _dwfCreationVisibility; set => SetProperty(ref _dwfCreationVisibility, value); }
        public Visibility LibraryExistValidationVisibility  { get => _libraryExistValidationVisibility; set => SetProperty(ref _libraryExistValidationVisibility, value); }
        public Visibility LocationExistValidationVisibility  { get => _locationExistValidationVisibility; set => SetProperty(ref _locationExistValidationVisibility, value); }
        public Visibility PngLocationExistValidationVisibility  { get => _pngLocationExistValidationVisibility; set => SetProperty(ref _pngLocationExistValidationVisibility, value); }
        public Visibility ElementsExistValidationVisibility  { get => _elementsExistValidationVisibility; set => SetProperty(ref _elementsExistValidationVisibility, value); }
        public Visibility RemoveLocalFromListVisibility { get => _removeLocalFromListVisibility; set => SetProperty(ref _removeLocalFromListVisibility, value); }
        public Visibility RemoveShareCloudVisibility { get => _removeShareCloudVisibility; set => SetProperty(ref _removeShareCloudVisibility, value); }
        public bool HiddenCloudSelection { get => _hideCloudSelection; set => SetProperty(ref _hideCloudSelection, value); }
        public string WindowContentText { get => _windowContentText; set => SetProperty(ref _windowContentText, value); }

        private string _windowContentText;
        /// <summary>
        /// Localized text looked up by resource key when the instance is created.
        /// </summary>
        private string _loadLibraryText = SmartBrowserMui.GetString("labelSelectLibraryFile");

        public string LoadLibraryText { get => _loadLibraryText; set => SetProperty(ref _loadLibraryText, value); }
        private string _librarySelectionContent;

        public string LibrarySelectionContent { get => _librarySelectionContent; set => SetProperty(ref _librarySelectionContent, value); }
        private bool _isPublic;

        public bool IsPublic { get => _isPublic; set => SetProperty(ref _isPublic, value); }
        private bool _isLoggedIn;

        public bool IsLoggedIn { get => _isLoggedIn; set => SetProperty(ref _isLoggedIn, value); }
        public RelayCommand BrowseStorageLocationCommand { get; private set; }
        public RelayCommand ConnectToCloudCommand { get; private set; }
        public RelayCommand SelectExistingCommand { get; private set; }
        public RelayCommand LoadExistingCommand { get; private set; }
        public RelayCommand MakeBackupCommand { get; private set; }
        public RelayCommand DeleteCommand { get; private set; }
        public RelayCommand ShowEditDescriptionCommand { get; private set; }
        public RelayCommand CloseCommand { get; private set; }
        public RelayCommand BrowseCommandReadFamilies { get; private set; }
        public RelayCommand BrowseExtraFilesLocationCommand { get; private set; }
        public RelayCommand BrowseAdditionalFolderCommand { get; private set; }
        public RelayCommand ReadFamiliesCommand { get; private set; }
        public RelayCommand SynchronizeCommand { get; private set; }
        public RelayCommand RemoveFoldersFromLibrary { get; private set; }
        public RelayCommand AddFoldersFromLibrary { get; private set; }
        public RelayCommand RemoveLibraryFromList { get; private set; }
        public RelayCommand CreateNewLibNextCommand { get; set; }
        public RelayCommand RemoveLibraryFromCloud { get; private set; }
        /// <summary>
        /// Assigned in the constructor. The cloud calls in this class reach their clients through
        /// the static GetInstance methods.
        /// </summary>
        public ApiClient SBApi;

        /// <summary>
        /// Fields are assigned directly rather than through their properties, so no change
        /// notification is raised before InitializeHandlers runs. That handler dereferences the
        /// commands, so Initialize creates them first.
        /// </summary>
        public OptionsMainViewModel(SmartBrowserType browserType,
            IRepository<BrowserLibrariesConfiguration> settingsRepository,
            IRepository<BrowserLibraryLocation> browserLibraryLocationRepository,
            IMessageDialogService messageService,
            IExistingLibraryLocationProvider existingLibraryLocationProvider,
            IXmlLibrarySynchronizationStatusProvider librarySyncStatusProvider,
            IXmlInformationProvider xmlInformationProvider,
            ILibraryReader libraryReader,
            FamilyListViewModel familiesListVM,
            IEventAggregator eventAggregator,
            ApiClient sbApi)
        {
            _browserType = browserType;
            _settingsRepository = settingsRepository;
            _browserLibraryLocationRepository = browserLibraryLocationRepository;
            _messageService = messageService;
            _existingLibraryLocationProvider = existingLibraryLocationProvider;
            _librarySyncStatusProvider = librarySyncStatusProvider;
            _xmlInformationProvider = xmlInformationProvider;
            _libraryReader = libraryReader;
            _familyListViewModel = familiesListVM;
            _eventAggregator = eventAggregator;
            // These subscriptions keep the window in step with returns from sub-views and with
            // login state.
            _eventAggregator.GetEvent<BackToMainEvent>().Subscribe(BackToMain);
            _eventAggregator.GetEvent<OnLoginEvent<User>>().Subscribe(OnLogin);
            _eventAggregator.GetEvent<OnLogoutEvent>().Subscribe(OnLogout);
            _libInformation = new XmlInformation();
            _libInformation.Version = Revit.SmartBrowser.SBGlobalConstants.XML_Version;

            _libraryInformationVm = new XmlInformationViewModel();
            _libraryInformationVm.Version = Revit.SmartBrowser.SBGlobalConstants.XML_Version;
            SBApi = sbApi;
            Initialize();
        }
        private void Initialize()
        {
            InitializeCommands();
            InitializeHandlers();
        }

        /// <summary>
        /// Restores the main view after a sub-view. The tree kept from ViewLoaded becomes the
        /// navigation view again, a fresh side panel is built and the state returns to Edit.
        /// </summary>
        public void BackToMain()
        {
            SetOptionButtonsEnabled();
            ResetLibSelectionButtonsBackground();
            NavigationVm = _libraryTreeVM;
            SideOptionsVm = new OptionSelectionViewModel(this);
            LocationPathSelectionVisibility = Visibility.Visible;
            State = OptionsMainVMState.Edit;
            WindowContentText = string.Empty;
            _preventEnterLibraryText = true;
        }

        /// <summary>
        /// The options that work on a library are enabled while at least one library is configured.
        /// </summary>
        private void SetOptionButtonsEnabled()
        {
            // With no settings or no list, the lifted comparison of null with 0 is false, so the
            // buttons are disabled.
            bool hasLibraries = _settings?.AvailableLibraries?.Count > 0;
            EnableOptionButton = hasLibraries;
            IfNullEnableOptionButton = hasLibraries;
        }

        /// <summary>
        /// DeleteCommand and ShowEditDescriptionCommand share the StorageFileExists predicate, so
        /// both are available only for an existing active library.
        /// </summary>
        private void InitializeCommands()
        {
            SelectExistingCommand = new RelayCommand(ExecuteSelectExistingCommand);
            LoadExistingCommand = new RelayCommand(ExecuteLoadExistingCommand);
            MakeBackupCommand = new RelayCommand(ExecuteMakeBackupCommand, CanExecuteMakeBackup);
            DeleteCommand = new RelayCommand(ExecuteDeleteCommand, StorageFileExists);
            ShowEditDescriptionCommand = new RelayCommand(ExecuteShowEditDescriptionCommand, StorageFileExists);
            BrowseStorageLocationCommand = new RelayCommand(ExecuteBrowseCommandStorageLocation);
            ConnectToCloudCommand = new RelayCommand(ExecuteConnectToCloud, CanExecuteConnectToCloud);
            BrowseCommandReadFamilies = new RelayCommand(ExecuteBrowseCommandReadFamilies);
            BrowseExtraFilesLocationCommand = new RelayCommand(ExecuteBrowseExtraFilesLocationCommand);
            BrowseAdditionalFolderCommand = new RelayCommand(ExecuteBrowseAdditionalFolderCommand);
            ReadFamiliesCommand = new RelayCommand(ExecuteReadFamilies, CanExecuteReadFamilies);
            SynchronizeCommand = new RelayCommand(ExecuteSynchronizeCommand, CanExecuteSyncFamilies);
            CloseCommand = new RelayCommand(ExecuteCloseCommand);
            RemoveFoldersFromLibrary = new RelayCommand(ExecuteRemoveFoldersFromLibrary);
            AddFoldersFromLibrary = new RelayCommand(ExecuteAddFoldersFromLibrary);
            RemoveLibraryFromList = new RelayCommand(ExecuteRemoveLibraryFromList);
            RemoveLibraryFromCloud = new RelayCommand(ExecuteRemoveLibraryFromCloud);
        }

        private void InitializeHandlers()
        {
            // CreateNewLibNextCommand is not refreshed here; its availability is refreshed through
            // the debounced name validation.
            PropertyChanged += (s, e) =>
            {
                MakeBackupCommand.OnCanExecuteChanged();
                DeleteCommand.OnCanExecuteChanged();
                ShowEditDescriptionCommand.OnCanExecuteChanged();
                ReadFamiliesCommand.OnCanExecuteChanged();
                SynchronizeCommand.OnCanExecuteChanged();
                ConnectToCloudCommand.OnCanExecuteChanged();
            };
        }

        /// <summary>
        /// A null location, such as a cancelled selection, changes nothing. The location text is
        /// set before the name because it selects the group, and the name lookup then searches that
        /// group's libraries to make the library active.
        /// </summary>
        private void SetActiveLibrary(LibraryLocation libraryLocation)
        {
            if (libraryLocation != null)
            {
                _settings.ActiveLibraryID = libraryLocation.ID;

                // Entries are matched by ID, so choosing a library already in the list does not
                // add a second copy.
                if (_settings.AvailableLibraries.Where(w => w.ID == libraryLocation.ID).Count() == 0)
                {
                    _settings.AvailableLibraries.Add(libraryLocation);
                }
                StorageLibraryLocationText = libraryLocation.StorageLocation;

                StorageLibraryNameText = libraryLocation.StorageName;
                FamiliesLocationText = libraryLocation.FamiliesLocations.FirstOrDefault();
                ExtraFilesLocationText = libraryLocation.ExtraFilesLocations.FirstOrDefault();
                // The families list is refilled in place. This assumes FamiliesLocations already
                // exists and does not re-select its active folder.
                FamiliesLocations.Clear();
                foreach (var famLoc in libraryLocation.FamiliesLocations)
                {
                    FamiliesLocations.Add(famLoc);
                }
            }
        }

        /// <summary>
        /// OnClose runs first, through ResetViewsOnLoad, so the previous active library is saved
        /// before the settings are reloaded. The status cache is reset so each library's status is
        /// computed afresh.
        /// </summary>
        public override void ViewLoaded()
        {
            ResetViewsOnLoad();
            _librarySyncStatusProvider?.ResetCache();
            LoadSettings();
            // The option buttons follow the libraries just loaded.
            SetOptionButtonsEnabled();
            LoadBrowserLibraryLocationConfig();
            SideOptionsVm = new OptionSelectionViewModel(this);
            NavigationVm = new LibraryTreeViewModel(this);
            // The tree is kept so BackToMain can restore it and commands can refresh it.
            _libraryTreeVM = _navigationVm as LibraryTreeViewModel;
            WindowContentText = string.Empty;
        }

        /// <summary>
        /// The group is chosen by matching the active library's directory, falling back to the
        /// first group. Within it the library is matched by StorageName, falling back to the first.
        /// For example, an active library named Doors in C:\Libs selects the C:\Libs group and its
        /// Doors entry.
        /// </summary>
        private void LoadSettings()
        {
            Settings = _settingsRepository.Load();
            // Select(x => x) copies the list but not its elements, so groups and settings share
            // the same LibraryLocation objects.
            GroupedLibraryLocations = GroupedLibraryLocationViewModel.Construct(Settings.AvailableLibraries.Select(x => x).ToList());

            var selectedGrouped = _groupedLibraryLocations?.Find(x => x.StorageLocation == _settings.ActiveLibrary()?.StorageDirectory) ??
                _groupedLibraryLocations?.FirstOrDefault();

            var activeLibrary = selectedGrouped?.Libraries?.Find(x => x.StorageName == _settings.ActiveLibrary()?.StorageName) ??
                selectedGrouped?.Libraries?.FirstOrDefault();

            // Routing by whether the group's location is a URL decides which property pair carries
            // the selection. The cloud pair only follows through while IsCloud is true.
            if (URLUtils.IsValidURL(selectedGrouped?.StorageLocation))
            {
                StorageCloudLocationText = selectedGrouped?.StorageLocation;
                StorageCloudNameText = activeLibrary?.StorageName;
            }
            else
            {
                StorageLibraryLocationText = selectedGrouped?.StorageLocation;
                StorageLibraryNameText = activeLibrary?.StorageName;
            }
            // By now the active library has selected its first folders through the setters, and
            // the texts take those values.
            FamiliesLocationText = ActiveFamiliesLocation;
            ExtraFilesLocationText = ActiveExtraFilesLocation;

            OnPropertyChanged();
        }

        /// <summary>
        /// The repository may be absent. Only a loaded configuration sets the library type, which
        /// then goes through the property so the guard in its setter sees the new configuration.
        /// </summary>
        private void LoadBrowserLibraryLocationConfig()
        {
            _browserLibraryLocationConfig = _browserLibraryLocationRepository?.Load();
            if (_browserLibraryLocationConfig != null)
            {
                BrowserLibraryLocationType = _browserLibraryLocationConfig.BrowserLibraryType;
            }
        }

        /// <summary>
        /// Reuses OnClose, which saves the active library when its file exists.
        /// </summary>
        private void ResetViewsOnLoad()
        {
            OnClose();
        }

        //Command Methods
        private void ExecuteSelectExistingCommand(object obj)
        {
            var libraryLocation = _existingLibraryLocationProvider?.Provide(new LibraryLocationFromLibraryXMLProviderArgs(_settings.AvailableLibraries, ActiveLibraryLocation?.StorageDirectory));
            if (libraryLocation != null)
            {
                GetLibraryInformation(new XmlInformationProviderArgs(libraryLocation.StorageLocation, Global.FormState.Edit, RepositoryMode.Edit));
            }

            SetActiveLibrary(libraryLocation);
        }

        /// <summary>
        /// Saves the settings, including any entry SetActiveLibrary added, then reloads them.
        /// Reading the information afterwards needs ActiveLibraryLocation to be set.
        /// </summary>
        private void ExecuteLoadExistingCommand(object obj)
        {

            _settingsRepository.Save(_settings);
            LoadSettings();
            _libraryTreeVM?.GetStorageLocations();
            GetLibraryInformation(new XmlInformationProviderArgs(ActiveLibraryLocation.StorageLocation, Global.FormState.Edit, RepositoryMode.Edit));
            NewLibCreated = true;
        }

        /// <summary>
        /// The dialog opens in the active library's directory when that exists. Only an existing
        /// folder is accepted.
        /// </summary>
        private void ExecuteBrowseCommandStorageLocation(object obj)
        {
            var folderBrowser = new FolderBrowserDialog();

            if (ActiveLibraryLocation?.StorageDirectory.DirectoryExists() == true)
            {
                folderBrowser.SelectedPath = ActiveLibraryLocation.StorageDirectory;
            }

            if (folderBrowser.ShowDialog() == DialogResult.OK && folderBrowser.SelectedPath.DirectoryExists())
            {
                var libraryLocations = GroupedLibraryLocations?.Find(x => x.StorageLocation == folderBrowser.SelectedPath);
                if (libraryLocations != null)
                {
                    // A known folder selects its group. An unknown folder clears the selection, so
                    // the available libraries become null, and the text still takes the path.
                    SelectedGroupedLibraryLocations = libraryLocations;
                    StorageLibraryLocationText = folderBrowser.SelectedPath;
                }
                else
                {
                    SelectedGroupedLibraryLocations = null;
                    StorageLibraryLocationText = folderBrowser.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Available only while a library name is typed; the reader builds the bucket address from
        /// that name.
        /// </summary>
        private void ExecuteConnectToCloud(object obj)
        {
            CallReader(Models.ReaderMode.Cloud);
        }

        /// <summary>
        /// Asks for confirmation, copies the library file next to itself and registers the copy as
        /// the new active library. For C:\Libs\Doors.xml the copy is C:\Libs\BackUp_Doors.xml.
        /// </summary>
        private void ExecuteMakeBackupCommand(object obj)
        {
            var messageResult = _messageService.ShowYesNoDialog(ConfigAppDomain.GetComponentDisplayName(),
                SmartBrowserMui.GetString("messageAreYouSureYouWantToMakeBackup"));

            if (messageResult == MessageDialogResult.Yes)
            {
                try
                {

                    var libraryLocation = new FileInfo(ActiveLibraryLocation.StorageLocation);
                    var backupPath = Path.Combine(libraryLocation.DirectoryName, $"BackUp_{Path.GetFileNameWithoutExtension(libraryLocation.Name)}") + libraryLocation.Extension;

                    // File.Copy without overwrite throws when the backup file already exists. The
                    // catch below reports that as an unexpected error.
                    System.IO.File.Copy(libraryLocation.FullName, backupPath);

                    if (!backupPath.FileExists())
                    {
                        _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                            string.Format(SmartBrowserMui.GetString("messageFailedToCopyFile"), ActiveLibraryLocation.StorageLocation), MessageDialogResult.OK);
                    }
                    else
                    {
                        // The folder lists are copied, so later edits to the backup's folders
                        // don't change the original's.
                        var newLibraryLocation = new LibraryLocation(backupPath)
                        {
                            ExtraFilesLocations = ActiveLibraryLocation?.ExtraFilesLocations?.Select(x => x).ToList(),
                            FamiliesLocations = ActiveLibraryLocation?.FamiliesLocations?.Select(x => x).ToList()
                        };

                        _settings.ActiveLibraryID = newLibraryLocation.ID;
                        _settings.AvailableLibraries.Add(newLibraryLocation);

                        _settingsRepository.Save(_settings);
                        LoadSettings();
                    }
                }
                catch (Exception ex)
                {
                    _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                        string.Format(SmartBrowserMui.GetString("messageUnexpectedError"), ex.ToString()), MessageDialogResult.OK);
                }
            }
        }

        /// <summary>
        /// In cloud mode the delete goes to the trimmed storage location followed by the library
        /// ID; otherwise the local file is deleted. The entry is dropped only when the storage
        /// location no longer exists as a file.
        /// </summary>
        private void ExecuteDeleteCommand(object obj)
        {
            var messageResult = _messageService.ShowYesNoDialog(ConfigAppDomain.GetComponentDisplayName(),
                SmartBrowserMui.GetString("messageAreYouSure") + " " + ActiveLibraryLocation.StorageLocation + " ?");

            if (messageResult == MessageDialogResult.Yes)
            {
                try
                {
                    if (IsCloudStorage())
                    {
                        URLUtils.DeleteFile(URLUtils.RTrim(ActiveLibraryLocation.StorageLocation) + ActiveLibraryLocation.ID);
                    }
                    else
                    {
                        System.IO.File.Delete(ActiveLibraryLocation.StorageLocation);
                    }


                    if (!ActiveLibraryLocation.StorageLocation.FileExists())
                    {
                        // All entries with the active ID are removed, and the first remaining
                        // library, or none, becomes active before saving and reloading.
                        _settings.AvailableLibraries.RemoveAll(x => x.ID == ActiveLibraryLocation.ID);
                        _settings.ActiveLibraryID = _settings.AvailableLibraries.FirstOrDefault()?.ID;

                        _settingsRepository.Save(_settings);
                        LoadSettings();
                        _libraryTreeVM?.GetStorageLocations();
                    }
                    else
                    {
                        _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                           string.Format(SmartBrowserMui.GetString("messageFailedToDeleteFile"), ActiveLibraryLocation.StorageLocation), MessageDialogResult.OK);
                    }
                }
                catch (Exception ex)
                {
                    _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                        string.Format(SmartBrowserMui.GetString("messageUnexpectedError"), ex.ToString()), MessageDialogResult.OK);
                }
            }
        }

        /// <summary>
        /// The provider is given only the active library's storage location.
        /// </summary>
        private void ExecuteShowEditDescriptionCommand(object obj)
        {
            _xmlInformationProvider.Provide(new XmlInformationProviderArgs(ActiveLibraryLocation.StorageLocation));
        }

        /// <summary>
        /// The chosen folder is accepted only when it exists and passes the write check, which
        /// shows its own message on failure. A listed folder becomes active. Otherwise the active
        /// folder is cleared and only the text holds the new path.
        /// </summary>
        public void ExecuteBrowseCommandReadFamilies(object parameter)
        {
            var folderBrowser = new FolderBrowserDialog();

            if (ActiveFamiliesLocation.DirectoryExists())
            {
                folderBrowser.SelectedPath = ActiveFamiliesLocation;
            }

            if (folderBrowser.ShowDialog() == DialogResult.OK && folderBrowser.SelectedPath.DirectoryExists() && CheckDirectoryForWritePermissions(folderBrowser.SelectedPath))
            {
                var familiesLocation = FamiliesLocations?.FirstOrDefault(x => x == folderBrowser.SelectedPath);

                if (familiesLocation != null)
                {
                    ActiveFamiliesLocation = familiesLocation;
                    FamiliesLocationText = folderBrowser.SelectedPath;
                }
                else
                {
                    ActiveFamiliesLocation = null;
                    FamiliesLocationText = folderBrowser.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Unlike the families browse, a folder not in the list becomes the active extra-files
        /// folder directly. Either way, Apply is enabled.
        /// </summary>
        public void ExecuteBrowseExtraFilesLocationCommand(object parameter)
        {
            var folderBrowser = new FolderBrowserDialog();

            if (ActiveExtraFilesLocation.DirectoryExists())
            {
                folderBrowser.SelectedPath = ActiveExtraFilesLocation;
            }

            if (folderBrowser.ShowDialog() == DialogResult.OK && folderBrowser.SelectedPath.DirectoryExists() && CheckDirectoryForWritePermissions(folderBrowser.SelectedPath))
            {
                var extraFilesLocation = ExtraFilesLocations?.Find(x => x == folderBrowser.SelectedPath);

                if (extraFilesLocation != null)
                {
                    ActiveExtraFilesLocation = extraFilesLocation;
                    ExtraFilesLocationText = folderBrowser.SelectedPath;
                    IsApplyEnabled = true;
                }
                else
                {
                    ActiveExtraFilesLocation = folderBrowser.SelectedPath;
                    ExtraFilesLocationText = folderBrowser.SelectedPath;
                    IsApplyEnabled = true;
                }
            }
        }

        /// <summary>
        /// A backup copies the library file, so a cloud library, addressed by a URL, has none.
        /// </summary>
        private bool CanExecuteMakeBackup(object obj)
        {
            return !IsCloudStorage() && StorageFileExists(obj);
        }

        /// <summary>
        /// Needs a valid location, a non-blank name and existing extra-files and families folders;
        /// see IsEnteredStorageDataValid.
        /// </summary>
        private bool CanExecuteReadFamilies(object obj)
        {
            return StorageFolderExist();
        }

        private void ExecuteReadFamilies(object obj)
        {
            CallReader(Models.ReaderMode.New);
        }

        /// <summary>
        /// A synchronization needs an existing active library: a local file that exists, or a cloud
        /// library while in cloud mode.
        /// </summary>
        private bool CanExecuteSyncFamilies(object obj)
        {
            return StorageFileExists(null);
        }

        private bool CanExecuteConnectToCloud(object obj)
        {
            return !string.IsNullOrEmpty(_storageLibraryNameText);
        }

        /// <summary>
        /// The read runs through TaskExecutor. The tree is refreshed once ExecuteTaskModalOrModless
        /// returns.
        /// </summary>
        public void ExecuteSynchronizeCommand(object obj)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                CallReader(Models.ReaderMode.Sync);
            });
            _libraryTreeVM?.GetStorageLocations();
        }

        /// <summary>
        /// Builds the library path, finds or creates its settings entry and fills LibInformation.
        /// It then runs the reader in the given mode and, unless reading fails, merges the entry
        /// into the settings, makes it active, saves, reloads and refreshes the tree. Any exception
        /// is shown as an unexpected error.
        /// </summary>
        public void CallReader(ReaderMode mode)
        {
            try
            {
                string path;
                LibraryStorageType storageType;
                if (IsCloud)
                {
                    // In cloud mode the path is the bucket URL for the typed name. It is written
                    // to the field, so no change is raised for the location text.
                    _storageLibraryLocationText = $"{GlobalConstants.SBApiUrl}/buckets/{_storageLibraryNameText}";
                    path = _storageLibraryLocationText;
                    storageType = LibraryStorageType.Cloud;
                }
                else
                {
                    // Local libraries are stored as "<folder>\<name>.xml". For example, folder
                    // C:\Libs and name Doors give C:\Libs\Doors.xml. A library already in the list
                    // (synchronized or given folders) keeps its own file, whose name no longer
                    // follows the library name once the library was renamed.
                    path = (mode == ReaderMode.Sync || mode == ReaderMode.AddFolders) && ActiveLibraryLocation != null
                        ? ActiveLibraryLocation.StorageLocation
                        : System.IO.Path.Combine(StorageLibraryLocationText, StorageLibraryNameText + ".xml");
                    storageType = LibraryStorageType.Local;
                }


                // An exact path match reuses the existing entry. Otherwise a new one is built from
                // the typed texts, each folder list holding one entry.
                var libraryLocation = _settings.AvailableLibraries.Find(x => x.StorageLocation == path);

                if (libraryLocation == null)
                {
                    libraryLocation = new LibraryLocation(path);
                    libraryLocation.ExtraFilesLocations = new List<string>() { ExtraFilesLocationText };
                    libraryLocation.FamiliesLocations = new List<string>() { FamiliesLocationText };
                    libraryLocation.StorageName = StorageLibraryNameText;
                    // Counts the "*.rfa" files under the typed families folder or under the active
                    // library's folders, depending on the mode; see GetNumberOfElements.
                    libraryLocation.NumbOfElements = GetNumberOfElements(mode);
                    libraryLocation.StorageType = storageType;
                    libraryLocation.IsPublic = IsPublic;
                    libraryLocation.Image = LibInformation.Image;
                    libraryLocation.CompanyName = LibInformation.CompanyName;
                    libraryLocation.PersonCreated = LibInformation.PersonCreated;
                    libraryLocation.Description = LibInformation.ShortDescription;
                    libraryLocation.Notes = LibInformation.ModificationDescription;
                    if (IsCloud)
                    {
                        libraryLocation.WorkspaceId = _selectedWorkspace?._id;
                    }
                }

                // Name, count, size and modification time are refreshed on the shared information
                // object before it is passed to the reader.
                LibInformation.StorageName = StorageLibraryNameText;
                LibInformation.NumbOfElements = GetNumberOfElements(mode).ToString();
                LibInformation.FileSizeBytes = string.Format("{0} MB", GetFileSizeInMB(mode));
                LibInformation.DateModified = StringUtils.GetTimestampWithHoursAndMinutes(DateTime.Now);

                // Empty texts fall back to the entry's first folders, so a synchronization with
                // nothing typed still reads the library's own folders.
                var familiesLocationText = string.IsNullOrEmpty(FamiliesLocationText) ?
                    libraryLocation?.FamiliesLocations?.FirstOrDefault() : FamiliesLocationText;
                var extraFilesLocationText = string.IsNullOrEmpty(ExtraFilesLocationText) ?
                    libraryLocation?.ExtraFilesLocations?.FirstOrDefault() : ExtraFilesLocationText;

                if (mode == ReaderMode.Sync)
                {
                    // The status is computed before reading because the reader receives it. It is
                    // computed again after a successful read.
                    LibrarySynchronizationStatus = _librarySyncStatusProvider?.Provide(new LibraryStatusProviderArgs(libraryLocation, true)) ?? LibraryStatus.None;
                }

                RfaReaderResult readerResult = _libraryReader.Provide(new LibraryReaderArgs(mode, libraryLocation, familiesLocationText, extraFilesLocationText,
                    _settings, _librarySynchronizationStatus, _libInformation));

                // A failed read saves nothing and shows no message from here.
                if (readerResult.State != ReadStatus.Failure)
                {
                    var oldLibraryLoc = _settings.AvailableLibraries.Find(x => x.StorageLocation == path);
                    if (oldLibraryLoc == null)
                    {
                        _settings.AvailableLibraries.Add(libraryLocation);
                    }
                    else
                    {
                        // New folders are merged without duplicates. For example, an entry with
                        // C:\Fam read with C:\Fam2 ends with both. Reading with C:\Fam again adds
                        // nothing.
                        if (!oldLibraryLoc.FamiliesLocations.Any(x => x == familiesLocationText))
                            oldLibraryLoc.FamiliesLocations.Add(familiesLocationText);
                        if (!oldLibraryLoc.ExtraFilesLocations.Any(x => x == extraFilesLocationText))
                            oldLibraryLoc.ExtraFilesLocations.Add(extraFilesLocationText);
                    }
                    if (mode == ReaderMode.Sync)
                    {
                        LibrarySynchronizationStatus = _librarySyncStatusProvider?.Provide(new LibraryStatusProviderArgs(libraryLocation, true)) ?? LibraryStatus.None;
                    }
                    // The read library becomes the active one, and the reload then selects it.
                    _settings.ActiveLibraryID = libraryLocation.ID;
                    _settingsRepository.Save(_settings);
                    LoadSettings();
                    _libraryTreeVM?.GetStorageLocations();

                    if (!string.IsNullOrEmpty(readerResult.Message))
                    {
                        _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), readerResult.Message, MessageDialogResult.OK);
                    }
                }
            }
            catch (Exception ex)
            {
                _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                    string.Format(SmartBrowserMui.GetString("messageUnexpectedError"), ex.ToString()), MessageDialogResult.OK);
            }
        }

        /// <summary>
        /// Saves the active library and configuration before the view closes.
        /// </summary>
        private void ExecuteCloseCommand(object obj)
        {
            OnClose();
            CloseView(true);
        }

        /// <summary>
        /// Saves only when StorageFileExists holds, which also guarantees the active library isn't
        /// null. Otherwise nothing is written. Save errors are shown rather than thrown.
        /// </summary>
        public void OnClose()
        {
            try
            {
                if (StorageFileExists(null))
                {
                    _browserLibraryLocationRepository.Save(_browserLibraryLocationConfig);
                    _settings.ActiveLibraryID = _activeLibraryLocation.ID;
                    _settingsRepository.Save(_settings);
                }
            }
            catch (Exception ex)
            {
                _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                    string.Format(SmartBrowserMui.GetString("messageUnexpectedError"), ex.ToString()), MessageDialogResult.OK);
            }
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this is true for an active local library whose
        /// file exists or an active cloud library while in cloud mode. Exceptions count as false.
        /// </summary>
        private bool StorageFileExists(object obj)
        {
            try
            {
                if (_activeLibraryLocation?.StorageLocation.FileExists() == true && _activeLibraryLocation?.StorageType == LibraryStorageType.Local ||
                    _activeLibraryLocation?.StorageType == LibraryStorageType.Cloud && IsCloudStorage())
                {
                    return true;
                }
            }
            catch { };

            return false;
        }

        /// <summary>
        /// Reads the window's cloud flag, not the active library's storage type.
        /// </summary>
        private bool IsCloudStorage()
        {
            return IsCloud;
        }

        /// <summary>
        /// Turns any exception from the validation into false, so command availability never
        /// throws.
        /// </summary>
        private bool StorageFolderExist()
        {
            try
            {
                return IsEnteredStorageDataValid();
            }
            catch { };

            return false;
        }

        /// <summary>
        /// Reads the backing fields, so in cloud mode the location field holds the bucket URL. The
        /// path is valid in cloud mode, as an existing folder or as an absolute http or https
        /// address. The families folder must exist in both modes. For example, locally with C:\Libs
        /// existing and name Doors but extra-files folder C:\Extra missing, this is false.
        /// </summary>
        private bool IsEnteredStorageDataValid()
        {
            try
            {
                var isRightPath = IsCloudStorage() || _storageLibraryLocationText.DirectoryExists();
                if (!isRightPath)
                {
                    isRightPath = Uri.TryCreate(_storageLibraryLocationText, UriKind.Absolute, out var uriResult) &&
                   (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
                }
                var isRightName = !string.IsNullOrWhiteSpace(_storageLibraryNameText);
                var isRightLocation = IsCloudStorage() || _extraFilesLocationText.DirectoryExists();
                var isRightFamiliesPath = _familiesLocationText.DirectoryExists();

                return isRightPath && isRightName && isRightLocation && isRightFamiliesPath;
            }
            catch { };

            return false;
        }

        /// <summary>
        /// Shows the no-permission message, asks for another folder and returns false when the
        /// write check fails.
        /// </summary>
        private bool CheckDirectoryForWritePermissions(string directory)
        {
            if (!ApplicationData.CheckWritePermissionsInApplicationDataFolder(directory))
            {
                _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                    string.Format(SmartBrowserMui.GetString("messageNoPermissionsForSave"), directory) + Environment.NewLine + SmartBrowserMui.GetString("messageSelectAnotherFolder"),
                    MessageDialogResult.OK);
                return false;
            }

            return true;
        }

        /// <summary>
        /// In cloud mode the bucket is fetched instead. Otherwise the information section of the
        /// local XML file is read and copied field by field into the existing editor view model.
        /// When the file belongs to a listed library, the editing texts and folders are refreshed
        /// from that entry.
        /// </summary>
        public void GetLibraryInformation(XmlInformationProviderArgs args)
        {
            if (args.XmlInfo != null)
            {
                IRepository<XmlInformation> repo = new RepositoryAsSimpleProvider<XmlInformation>(args.XmlInfo);
            }
            else if (IsCloudStorage())
            {
                GetCloudBucketInformation();
            }
            else
            {
                // The partial reader loads only the XmlInformation section, and the default
                // factory supplies the object when there is none.
                var libInformationRepo = new XmlFileRepository<XmlInformation>(args.Path, new XmlPartialReader<XmlInformation>(args.Path, "XmlInformation"), new XmlInformationDefaultFactory())
                { Mode = args.Mode };
                var libInformation = libInformationRepo.Load();

                libInformation.IsEmpty();


                var libraryLocation = _settings.AvailableLibraries.Find(x => x.StorageLocation == args.Path);
                // Compared with the name the file holds, before the fallback below fills it in.
                bool isActiveLibrary = ActiveLibraryLocation != null && ActiveLibraryLocation.StorageName == libInformation.StorageName;

                if (string.IsNullOrEmpty(libInformation.Image)) libInformation.Image = _defaultLocalImage;
                if (string.IsNullOrEmpty(libInformation.StorageName))
                    libInformation.StorageName = ActiveLibraryLocation?.StorageName;
                LibInformation = libInformation;
                LibraryInformationVm.StorageName = libInformation.StorageName;
                LibraryInformationVm.CompanyName = libInformation.CompanyName;
                LibraryInformationVm.PersonCreated = libInformation.PersonCreated;
                LibraryInformationVm.DateCreated = libInformation.DateCreated;
                LibraryInformationVm.DateModified = libInformation.DateModified;
                LibraryInformationVm.NumbOfElements = libInformation.NumbOfElements;
                LibraryInformationVm.FileSizeBytes = libInformation.FileSizeBytes;
                LibraryInformationVm.ModificationDescription = libInformation.ModificationDescription;
                LibraryInformationVm.ShortDescription = libInformation.ShortDescription;
                LibraryInformationVm.Image = libInformation.Image;
                if (AvailableLibraryLocations != null && isActiveLibrary)
                {
                    // ActiveLibraryLocation is the same object as its settings entry, so this also
                    // updates the image stored in the settings.
                    ActiveLibraryLocation.Image = libInformation.Image;
                }
                if (libraryLocation != null)
                {
                    StorageLibraryNameText = libInformation.StorageName;
                    StorageLibraryLocationText = libraryLocation.StorageDirectory;
                    ExtraFilesLocationText = libraryLocation.ExtraFilesLocations.FirstOrDefault();
                    // Assigning an empty collection clears the active families folder. Setting
                    // FamiliesLocationText afterwards selects the first folder again.
                    FamiliesLocations = new ObservableCollection<string>();
                    foreach (var item in libraryLocation.FamiliesLocations)
                    {
                        FamiliesLocations.Add(item);
                    }
                    FamiliesLocationText = libraryLocation.FamiliesLocations.FirstOrDefault();
                }
            }
            // Raised in every branch, because the name's getter may now fill itself from a
            // different active library.
            OnPropertyChanged(nameof(StorageLibraryNameText));
        }

        /// <summary>
        /// A successful call replaces the list and selects the first workspace, which re-validates
        /// the name in New state and cloud mode. On failure the previous list, possibly null, is
        /// returned unchanged.
        /// </summary>
        public List<Workspace> GetWorkspaces()
        {
            ApiResponse<List<Workspace>> response = ApiClient.GetInstance().Workspaces().Get();
            if (response.success == true)
            {
                Workspaces = response.data;
                SelectedWorkspace = _workspaces?.FirstOrDefault();
            }
            return _workspaces;
        }

        public void SaveLibraryInformation(XmlInformationProviderArgs args)
        {
            // The image is copied before either save; the local record stores the copied path.
            _imageToUpdate = CopyImageToPngLocation();
            // In cloud mode the bucket is updated first, and the local XML is written only after a
            // successful response, from the returned bucket. A failed response writes nothing
            // locally.
            if (IsCloudStorage())
            {
                ApiResponse<Bucket> response = SaveCloudBucketInformation();
                if (response.success)
                {
                    SaveLocalBucketInformation(args, response.data);
                }
            }
            else
            {
                // A Bucket is built only to carry the editor's values into
                // SaveLocalBucketInformation. Its time is formatted year-month-day hours:minutes.
                Bucket updatedBucket = new Bucket();
                updatedBucket.name = LibraryInformationVm.StorageName;
                updatedBucket.company = LibraryInformationVm.CompanyName;
                updatedBucket.description = LibraryInformationVm.ShortDescription;
                updatedBucket.notes = LibraryInformationVm.ModificationDescription;
                updatedBucket.updatedAt = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                updatedBucket.image = _imageToUpdate;
                SaveLocalBucketInformation(args, updatedBucket);
            }
            OnPropertyChanged(nameof(StorageLibraryNameText));
        }

        /// <summary>
        /// New and AddInformation modes scan the typed families folder. Other modes scan all of the
        /// active library's folders. For example, files totalling 1,572,864 bytes give 1572864 /
        /// 1024 / 1024 = 1.5.
        /// </summary>
        private double GetFileSizeInMB(ReaderMode mode)
        {
            long totalFileSize = 0;
            List<string> familyFilesPaths = new List<string>();
            if (mode == ReaderMode.New || mode == ReaderMode.AddInformation)
            {
                familyFilesPaths = Revit.SmartBrowser.CommonFunctions.CommonFunctions.CollectFilesByPattern(FamiliesLocationText, "*.rfa");
            }
            else
            {
                familyFilesPaths = Revit.SmartBrowser.CommonFunctions.CommonFunctions.CollectFilesByPattern(ActiveLibraryLocation?.FamiliesLocations, "*.rfa");
            }
            // With no files the sum of 0 is returned as 0. Larger totals are rounded to two
            // decimals.
            if (familyFilesPaths.Count > 0)
            {
                foreach (var filePath in familyFilesPaths)
                {
                    totalFileSize += new FileInfo(filePath).Length;
                }
                return Math.Round((((totalFileSize / 1024f) / 1024f)), 2);
            }
            return totalFileSize;
        }

        /// <summary>
        /// Chooses the folders by the same mode rule as GetFileSizeInMB and counts the "*.rfa"
        /// files found there.
        /// </summary>
        private int GetNumberOfElements(ReaderMode mode)
        {

            if (mode == ReaderMode.New || mode == ReaderMode.AddInformation)
            {
                return Revit.SmartBrowser.CommonFunctions.CommonFunctions.CollectFilesByPattern(FamiliesLocationText, "*.rfa").Count;
            }
            return Revit.SmartBrowser.CommonFunctions.CommonFunctions.CollectFilesByPattern(ActiveLibraryLocation?.FamiliesLocations, "*.rfa").Count;
        }

        /// <summary>
        /// Network and cloud get a different colour here than their initial field values.
        /// </summary>
        private void ResetLibSelectionButtonsBackground()
        {
            BackgroundColorForLocal = "#A0C3D1";
            BackgroundColorForNetwork = "#dddddd";
            BackgroundColorForCloud = "#dddddd";
        }

        //Families Storage Methods
        private void ExecuteRemoveFoldersFromLibrary(object obj)
        {
            if (obj == null && (FamiliesLocations?.Count ?? 0) <= 1)
            {
                return;
            }
            var library = _settings.AvailableLibraries.Find(x => x.StorageName == StorageLibraryNameText);

            // A null argument matches no folder unless the list holds a null entry, so it normally
            // removes nothing.
            var famLocation = FamiliesLocations.FirstOrDefault(x => x == obj?.ToString());

            if (famLocation == null)
            {
                return;
            }

            library?.FamiliesLocations.Remove(famLocation);
            FamiliesLocations.Remove(famLocation);
            IsApplyEnabled = true;


        }

        /// <summary>
        /// Does nothing while no folder is entered or a location or element validation message is
        /// showing. A folder already listed is reported and cleared; otherwise it is added to the
        /// settings entry and the displayed list.
        /// </summary>
        private void ExecuteAddFoldersFromLibrary(object obj)
        {

            if (string.IsNullOrEmpty(AdditionalFolderNameText) || LocationExistValidationVisibility == Visibility.Visible
                || ElementsExistValidationVisibility == Visibility.Visible)
            {
                return;
            }
            var library = _settings.AvailableLibraries.Find(x => x.StorageName == StorageLibraryNameText);

            if (FamiliesLocations?.FirstOrDefault(x => x == AdditionalFolderNameText) != null)
            {
                // The message names only the last part of the path; for C:\Fam\Doors it shows
                // Doors.
                _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                    string.Format(SmartBrowserMui.GetString("messageFolderIsAlreadyAdded"), System.IO.Path.GetFileNameWithoutExtension((AdditionalFolderNameText))), MessageDialogResult.OK);

                AdditionalFolderNameText = null;
                return;
            }

            library?.FamiliesLocations.Add(AdditionalFolderNameText);
            FamiliesLocations.Add(AdditionalFolderNameText);

            AdditionalFolderNameText = null;
            IsApplyEnabled = true;
        }

        /// <summary>
        /// Only fills the folder text. ExecuteAddFoldersFromLibrary adds it.
        /// </summary>
        private void ExecuteBrowseAdditionalFolderCommand(object obj)
        {
            var folderBrowser = new FolderBrowserDialog();

            if (AdditionalFolderNameText.DirectoryExists())
            {
                folderBrowser.SelectedPath = AdditionalFolderNameText;
            }

            if (folderBrowser.ShowDialog() == DialogResult.OK && folderBrowser.SelectedPath.DirectoryExists() && CheckDirectoryForWritePermissions(folderBrowser.SelectedPath))
            {
                AdditionalFolderNameText = folderBrowser.SelectedPath;
            }
        }

        /// <summary>
        /// Local mode only, with No as the dialog default. The entry is dropped from the list, but
        /// nothing in this method deletes its file. The first remaining library becomes active and
        /// the buckets list is told to refresh.
        /// </summary>
        private void ExecuteRemoveLibraryFromList(object obj)
        {
            if (!IsCloudStorage() && MessageService.ShowYesNoDialog(ConfigAppDomain.GetComponentDisplayName(),
                string.Format(SmartBrowserMui.GetString("messageDoYouWantToRemoveFromListLocal"), ActiveLibraryLocation.StorageName), MessageDialogResult.No) == MessageDialogResult.Yes)
            {
                // The entry named in the question is removed; its file name may differ from its
                // library name once renamed.
                var library = _settings.AvailableLibraries.Find(x => x.ID == ActiveLibraryLocation.ID);
                _settings.AvailableLibraries.Remove(library);
                if (_settings.AvailableLibraries.Count() == 0)
                {
                    EnableOptionButton = false;
                }
                ActivateFirstRemainingLibrary();
                _libraryTreeVM?.GetStorageLocations();
                _eventAggregator.GetEvent<BucketsListViewEvent>().Publish();
            }
        }

        /// <summary>
        /// Cloud mode only, with No as the dialog default. The name is captured before the list
        /// changes, because the reload below rewrites the name field.
        /// </summary>
        private void ExecuteRemoveLibraryFromCloud(object obj)
        {
            if (IsCloudStorage() && MessageService.ShowYesNoDialog(ConfigAppDomain.GetComponentDisplayName(),
                string.Format(SmartBrowserMui.GetString("messageAreYouSureYouWantToRemoveFromCloud"), ActiveLibraryLocation.StorageName), MessageDialogResult.No) == MessageDialogResult.Yes)
            {
                var name = StorageCloudNameText;
                var library = _settings.AvailableLibraries.Find(x => x.StorageName == name);
                // Only entries of cloud type are deleted remotely; with no entry of that name
                // nothing is deleted.
                if (library?.StorageType == LibraryStorageType.Cloud)
                {
                    // The bucket is deleted by the library ID, which cloud entries share with
                    // their bucket.
                    BucketClient.GetInstance().Delete(library.ID);
                    _settings.AvailableLibraries.Remove(library);
                    ActivateFirstRemainingLibrary();
                    _libraryTreeVM?.GetStorageLocations();
                    _eventAggregator.GetEvent<BucketsListViewEvent>().Publish();
                }
            }
        }

        /// <summary>
        /// After the active library was removed from the list, the first remaining library (or
        /// none) becomes active and the list is saved.
        /// </summary>
        private void ActivateFirstRemainingLibrary()
        {
            // Clearing the field first lets the reload's ActiveCloudLocation assignment through
            // its same-ID early return, so the new active library's cascade always runs.
            _activeLibraryLocation = null;
            _settings.ActiveLibraryID = _settings.AvailableLibraries.FirstOrDefault()?.ID;
            _settingsRepository.Save(_settings);
            LoadSettings();
        }

        /// <summary>
        /// Only the logged-in flag changes; the user object is not read.
        /// </summary>
        private void OnLogin(User user)
        {
            IsLoggedIn = true;
        }

        private void OnLogout()
        {
            IsLoggedIn = false;
        }

        /// <summary>
        /// Replaces the editor view model so values of the previous bucket don't remain. Bucket
        /// reads go through a cache whose entries expire after 180 seconds without use.
        /// </summary>
        private void GetCloudBucketInformation()
        {
            LibraryInformationVm = new XmlInformationViewModel();
            var bucketClient = BucketClient.GetInstance().SetBucketCacheService(
                MemoryCacheManager.Cache.GetInstance().SetCacheItemSettings(
                    MemoryCacheManager.CacheItemSettings.GetInstance().SetSlidingExpiration(TimeSpan.FromSeconds(180))));
            var activeLibrary = ActiveLibraryLocation;
            if (activeLibrary != null)
            {
                // The name and location setters run before the fetch. In cloud mode the location
                // text reads as empty, but its field holds the active library's storage location.
                StorageLibraryNameText = activeLibrary.StorageName;
                StorageLibraryLocationText = activeLibrary.StorageLocation;
                ExtraFilesLocationText = activeLibrary.ExtraFilesLocations.FirstOrDefault();
                FamiliesLocations = new ObservableCollection<string>();
                foreach (var item in activeLibrary.FamiliesLocations)
                {
                    FamiliesLocations.Add(item);
                }
                FamiliesLocationText = activeLibrary.FamiliesLocations.FirstOrDefault();
            }
            // With no active library there is no bucket to fetch, and the panel stays empty.
            ApiResponse<Bucket> response = activeLibrary == null ? null : bucketClient.Get(activeLibrary.ID);
            if (response?.success == true)
            {
                var bucket = response.data;
                LibraryInformationVm.StorageName = bucket.name;
                LibraryInformationVm.CompanyName = bucket.company;
                LibraryInformationVm.PersonCreated = bucket.founder.email;
                // The service's timestamps are parsed with DateTime.Parse and shown as
                // year-month-day hours:minutes.
                LibraryInformationVm.DateCreated = DateTime.Parse(bucket.createdAt).ToString("yyyy-MM-dd HH:mm");
                LibraryInformationVm.DateModified = DateTime.Parse(bucket.updatedAt).ToString("yyyy-MM-dd HH:mm");
                LibraryInformationVm.NumbOfElements = bucket.stats.count.ToString();
                // Bytes are shown in megabytes to two decimals; 2,621,440 bytes give "2.5 MB".
                LibraryInformationVm.FileSizeBytes = string.Format("{0} MB", Math.Round(((bucket.stats.size / 1024f) / 1024f), 2));
                LibraryInformationVm.ShortDescription = bucket.description;
                LibraryInformationVm.ModificationDescription = bucket.notes;
                LibraryInformationVm.Image = bucket.image;
            }
        }

        /// <summary>
        /// Fetches the current bucket, overwrites its editable fields from the editor and sends the
        /// update. It returns the fetch's response when that failed, otherwise the update's. An
        /// active library is required.
        /// </summary>
        private ApiResponse<Bucket> SaveCloudBucketInformation()
        {
            var bucketClient = BucketClient.GetInstance();
            var activeLibrary = ActiveLibraryLocation;
            ApiResponse<Bucket> response = bucketClient.Get(activeLibrary.ID);
            if (response.success)
            {
                var bucket = response.data;
                bucket.name = LibraryInformationVm.StorageName;
                bucket.company = LibraryInformationVm.CompanyName;
                bucket.description = LibraryInformationVm.ShortDescription;
                bucket.notes = LibraryInformationVm.ModificationDescription;
                bucket.image = _imageToUpdate;
                // The cover is uploaded from the editor's original image path; the service keeps
                // the cover's address as the bucket's image, whatever image the update sends.
                bucketClient.SetCover(activeLibrary.ID, LibraryInformationVm.Image);
                response = bucketClient.Update(bucket);
            }
            return response;
        }

        /// <summary>
        /// Writes the edited values into the XmlInformation section of the library's XML file and
        /// copies name, image and path onto the active library. The settings list is not saved
        /// here.
        /// </summary>
        private void SaveLocalBucketInformation(XmlInformationProviderArgs args, Bucket bucket)
        {
            if (IsCloudStorage())
            {
                // A cloud library's XML sits in its first extra-files folder, named after the
                // library; C:\Extra and Doors give C:\Extra\Doors.xml.
                args.Path = ActiveLibraryLocation.ExtraFilesLocations[0] + "\\" + ActiveLibraryLocation.StorageName + ".xml";
            }
            if (args.XmlInfo != null)
            {
                IRepository<XmlInformation> repo = new RepositoryAsSimpleProvider<XmlInformation>(args.XmlInfo);
                return;
            }
            IRepository<XmlInformation> libInformationRepo = new XmlFileRepository<XmlInformation>(args.Path, new XmlPartialReader<XmlInformation>(args.Path, "XmlInformation"), new XmlInformationDefaultFactory())
            { Mode = args.Mode };
            var libInformation = libInformationRepo.Load();
            libInformation.IsEmpty();
            libInformation.StorageName = bucket.name;
            // Size and count are recomputed with the Sync rule, so they cover all of the active
            // library's families folders.
            libInformation.FileSizeBytes = string.Format("{0} MB", GetFileSizeInMB(ReaderMode.Sync));
            libInformation.NumbOfElements = GetNumberOfElements(ReaderMode.Sync).ToString();
            libInformation.CompanyName = bucket.company;
            libInformation.ShortDescription = bucket.description;
            libInformation.ModificationDescription = bucket.notes;
            // Takes the bucket's time text as given: the service's format for cloud libraries, the
            // local format otherwise.
            libInformation.DateModified = bucket.updatedAt;
            libInformation.Image = _imageToUpdate;
            ActiveLibraryLocation.OriginalStorageLocation = args.Path;
            ActiveLibraryLocation.StorageName = bucket.name;
            ActiveLibraryLocation.Image = _imageToUpdate;
            libInformationRepo.Save(libInformation);
        }

        /// <summary>
        /// Local mode only: drops the entry whose storage location equals the current location
        /// text, then saves through OnClose and refreshes the tree. With no match, Remove gets null
        /// and normally changes nothing.
        /// </summary>
        public void LoadRemoveOnBack()
        {
            if (!IsCloudStorage())
            {
                var xmlPath = StorageLibraryLocationText;
                var library = _settings.AvailableLibraries.Find(x => x.StorageLocation == xmlPath);
                _settings.AvailableLibraries.Remove(library);
                OnClose();
                _libraryTreeVM?.GetStorageLocations();
            }
        }

        /// <summary>
        /// Recomputes the active library's status. Any exception is swallowed and the previous
        /// status kept.
        /// </summary>
        public void CheckForUpdate()
        {
            try
            {
                LibrarySynchronizationStatus = _librarySyncStatusProvider?.Provide(new LibraryStatusProviderArgs(_activeLibraryLocation)) ?? LibraryStatus.None;
            }
            catch { }
        }

        /// <summary>
        /// Copies the editor's image into the active library's first extra-files folder and returns
        /// the path the saves should store. An active library with at least one extra-files folder
        /// is required.
        /// </summary>
        public string CopyImageToPngLocation()
        {
            var imagePath = LibraryInformationVm.Image;
            var pngLocation = ActiveLibraryLocation.ExtraFilesLocations[0];
            var destination = pngLocation + "\\" + Path.GetFileName(imagePath);
            // A missing source image yields null, which both save paths then store as the image.
            if (!File.Exists(imagePath)) { return null; }
            // The folder comparison is an exact string match. A copy is made only when the image
            // lies elsewhere and no file of that name is already there. For D:\Pics\logo.png and
            // C:\Extra, the first save copies to C:\Extra\logo.png. A later save, with the copy
            // present, returns D:\Pics\logo.png.
            if (Path.GetDirectoryName(imagePath) != pngLocation && !File.Exists(destination))
            {
                File.Copy(imagePath, destination);
                return destination;
            }
            return imagePath;
        }
    }
}
