/*
 * Lets the user pick among library locations stored in a BrowserLibrariesConfiguration, add an
 * existing one, remove one and view its description. Settings come from the repository in
 * ViewLoaded, and LoadSettings regroups them again after every saved change. The selected group
 * drives AvailableLibraryLocations and ActiveLibraryLocation through its setter. Remove and
 * description stay enabled only while the active location's storage file exists, rechecked on
 * every property change. OnClose, also called by the enclosing options window, writes the active
 * ID back.
 */
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.SmartBrowser.DAL.XmlInformationReaders;
using DrataRo.SmartBrowser.DAL.XmlLibraryReaders;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.SmartBrowser.Models.CleaningOclLibrary;
using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.Wpf.UI.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DrataRo.Utilities.AppDomainUtils;
using DrataRo.SmartBrowser.Mui;
using DrataRo.CollectionExtensions;
using DrataRo.Utilities;
using DrataRo.SmartBrowser.DAL;
using Global = DrataRo.Global;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public class CompanyLibraryRepositoryViewModel : ViewModelBase
    {
        private IMessageDialogService _messageService;

        private IExistingLibraryLocationProvider _existingLibraryLocationProvider;
        private IRepository<BrowserLibrariesConfiguration> _settingsRepository;

        private IXmlInformationProvider _xmlInformationProvider;

        private BrowserLibrariesConfiguration _settings;

        /// <summary>
        /// Groups are matched against the active library by comparing their StorageLocation with
        /// its StorageDirectory.
        /// </summary>
        private List<GroupedLibraryLocationViewModel> _groupedLibraryLocations;
        private GroupedLibraryLocationViewModel _selectedGroupedLibraryLocations;

        private List<LibraryLocation> _availableLibraryLocations;
        private LibraryLocation _activeLibraryLocation;

        public BrowserLibrariesConfiguration Settings
        {
            get { return _settings; }
            set { SetProperty(ref _settings, value); }
        }

        public List<GroupedLibraryLocationViewModel> GroupedLibraryLocations
        {
            get { return _groupedLibraryLocations; }
            set { SetProperty(ref _groupedLibraryLocations, value); }
        }

        public GroupedLibraryLocationViewModel SelectedGroupedLibraryLocations
        {
            get { return _selectedGroupedLibraryLocations; }
            set 
            { 
                // Choosing a group replaces the available locations with that group's libraries
                // and activates the first one, and a null group clears both.
                SetProperty(ref _selectedGroupedLibraryLocations, value);
                this.AvailableLibraryLocations = _selectedGroupedLibraryLocations?.Libraries;
                this.ActiveLibraryLocation = _availableLibraryLocations?.FirstOrDefault();
            }
        }


        public List<LibraryLocation> AvailableLibraryLocations
        {
            get { return _availableLibraryLocations; }
            set { SetProperty(ref _availableLibraryLocations, value); }
        }

        public LibraryLocation ActiveLibraryLocation
        {
            get { return _activeLibraryLocation; }
            set { SetProperty(ref _activeLibraryLocation, value); }
        }




        public RelayCommand SelectExistingCommand { get; private set; }
        public RelayCommand ShowEditDescriptionCommand { get; private set; }
        public RelayCommand RemovePathCommand { get; private set; }
        public RelayCommand CloseCommand { get; private set; }


        
        public CompanyLibraryRepositoryViewModel(IRepository<BrowserLibrariesConfiguration> settingsRepository, IExistingLibraryLocationProvider existingLibraryLocationProvider, IXmlInformationProvider xmlInformationProvider, IMessageDialogService messageService)
        {
            _settingsRepository = settingsRepository;
            _messageService = messageService;
            _existingLibraryLocationProvider = existingLibraryLocationProvider;
            _xmlInformationProvider = xmlInformationProvider;

            Initialize();
        }

        private void Initialize()
        {
            InitializeCommands();

            InitializeHandlers();
        }

        private void InitializeCommands()
        {
            SelectExistingCommand = new RelayCommand(ExecuteSelectExistingCommand);
            RemovePathCommand = new RelayCommand(ExecuteDeleteCommand, StorageFileExists);
            ShowEditDescriptionCommand = new RelayCommand(ExecuteShowEditDescriptionCommand, StorageFileExists);
            CloseCommand = new RelayCommand(ExecuteCloseCommand);
        }

        private void InitializeHandlers()
        {
            // Any property change, including the cascade from the group setter, refreshes both
            // file-dependent commands so their buttons follow the active location.
            this.PropertyChanged += (s, e) =>
            {
                this.RemovePathCommand.OnCanExecuteChanged();
                this.ShowEditDescriptionCommand.OnCanExecuteChanged();
            };
        }

        public override void ViewLoaded()
        {
            LoadSettings();
        }

        private void LoadSettings()
        {
            Settings = _settingsRepository.Load();
            // ToList hands Construct a new list that holds the same items as AvailableLibraries.
            GroupedLibraryLocations = GroupedLibraryLocationViewModel.Construct(_settings.AvailableLibraries.Select(x => x).ToList());
            // The group setter already activates the group's first library, and the lookup below
            // then picks the active one by StorageName. Example: the active library is B in
            // directory D and group D holds A then B, so the setter activates A and the lookup
            // switches to B. With no matching group the first group is used, and with no groups
            // everything stays null.
            this.SelectedGroupedLibraryLocations = _groupedLibraryLocations?.Find(x => x.StorageLocation == _settings.ActiveLibrary()?.StorageDirectory);
            if (this.SelectedGroupedLibraryLocations == null) this.SelectedGroupedLibraryLocations = _groupedLibraryLocations?.FirstOrDefault();

            this.ActiveLibraryLocation = _selectedGroupedLibraryLocations?.Libraries?.Find(x => x.StorageName == _settings.ActiveLibrary()?.StorageName);
            if (this.ActiveLibraryLocation == null) this.ActiveLibraryLocation = _selectedGroupedLibraryLocations?.Libraries?.FirstOrDefault();
        }

        private void ExecuteSelectExistingCommand(object obj)
        {
            // With no provider the result is null and nothing changes.
            var result = _existingLibraryLocationProvider?.Provide(new LibraryLocationFromLibraryXMLProviderArgs(_settings.AvailableLibraries, ActiveLibraryLocation?.StorageDirectory));

            if (result != null)
            {
                // The new location becomes active before saving, so the reload selects its group
                // and name.
                _settings.ActiveLibraryID = result.ID;
                _settings.AvailableLibraries.Add(result);
                _settingsRepository.Save(_settings);
                LoadSettings();
            }
        }

        private void ExecuteDeleteCommand(object obj)
        {
            // The command is enabled only while the active location's file exists, so
            // ActiveLibraryLocation is set here.
            if (_messageService.ShowYesNoDialog(ConfigAppDomain.GetComponentDisplayName(), $"{SmartBrowserMui.GetString("messageAreYouSureToDelete", "")} {ActiveLibraryLocation.StorageLocation} ?", MessageDialogResult.Yes) == MessageDialogResult.Yes)
            {
                try
                {

                    // Every entry sharing the active ID is removed. The first remaining entry
                    // becomes active, or the ID becomes null when none remain, and any failure is
                    // shown with the full exception text.
                    _settings.AvailableLibraries.RemoveAll(x => x.ID == ActiveLibraryLocation.ID);
                    _settings.ActiveLibraryID = _settings.AvailableLibraries.FirstOrDefault()?.ID;
                    _settingsRepository.Save(_settings);
                    LoadSettings();
                }
                catch (Exception ex)
                {
                    _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), string.Format(SmartBrowserMui.GetString("messageUnexpectedError", ""), ex.ToString()), MessageDialogResult.Error);
                }
            }
        }

        private void ExecuteShowEditDescriptionCommand(object obj)
        {
            _xmlInformationProvider.Provide(new XmlInformationProviderArgs(ActiveLibraryLocation.StorageLocation, Global.FormState.ViewMode, Repository.Repositories.RepositoryMode.Normal));
        }

        private void ExecuteCloseCommand(object obj)
        {
            OnClose();
            
            CloseView(true);
        }

        public void OnClose()
        {
            try
            {
                // Only an active location whose storage file exists is persisted, and any
                // exception from the check or the save is swallowed so closing goes ahead.
                if (this.StorageFileExists(null))
                {
                    _settings.ActiveLibraryID = this.ActiveLibraryLocation.ID;
                    _settingsRepository.Save(_settings);
                }
            }
            catch
            {

            }
        }

        private bool StorageFileExists(object obj)
        {
            try
            {
                // A null active location passes a null path, and any exception from the check
                // counts as a missing file.
                return InputOutputUtilities.FileExists(ActiveLibraryLocation?.StorageLocation);
            }
            catch
            {

            }
            return false;
        }
    }
}
