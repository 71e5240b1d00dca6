/*
 * Presents the library management actions for the active library. Each of the seven commands
 * resets every button background to "#F6F6F6" and highlights its own with "#A0C3D1", so only one
 * button is marked. It then puts a newly built panel view model into SideOptionsVm on the shared
 * OptionsMainViewModel, so every click starts a fresh panel. Panels receive the main view model
 * and its event aggregator, and the edit and delete panels also get its message service.
 */
using DrataRo.Revit.SmartBrowser.ModifyManager;
using DrataRo.Revit.SmartBrowser.XMLDataClases;
using DrataRo.Revit.WPFStyles.Base;
using DrataRo.SmartBrowser.DAL.XmlInformationReaders;
using DrataRo.SmartBrowser.Models;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public class ManageLibrarySelectionViewModel : INavigationViewModel
    {
        private OptionsMainViewModel _optionsMainVm;

        public OptionsMainViewModel OptionsMainVm
        {
            get { return _optionsMainVm; }
            set { SetProperty(ref _optionsMainVm, value); }
        }
        public RelayCommand AddRemoveView { get; private set; }
        public RelayCommand EditLibView { get; private set; }
        public RelayCommand UpdateView { get; private set; }
        public RelayCommand LibAccessView { get; private set; }
        public RelayCommand DeleteBackupsView { get; private set; }
        public RelayCommand DeleteView { get; private set; }
        public RelayCommand DownloadView { get; private set; }
        /// <summary>
        /// One hex colour string per action button: "#F6F6F6" is the unselected value and "#A0C3D1"
        /// marks the chosen action.
        /// </summary>
        private string _backgroundAddRemove = "#F6F6F6";
        private string _backgroundEdit = "#F6F6F6";
        private string _backgroundUpdate = "#F6F6F6";
        private string _backgroundAccessLib = "#F6F6F6";
        private string _backgroundDeleteBackups = "#F6F6F6";
        private string _backgroundDelete = "#F6F6F6";
        private string _backgroundDownload = "#F6F6F6";
        /// <summary>
        /// Starts true; the constructor turns it off for SmartBrowserType.Free, and nothing in this
        /// class turns it back on.
        /// </summary>
        private bool _eabledOnFree = true;

        public string BackgroundAddRemove
        {
            get { return _backgroundAddRemove; }
            set { SetProperty(ref _backgroundAddRemove, value); }
        }
        public string BackgroundEdit
        {
            get { return _backgroundEdit; }
            set { SetProperty(ref _backgroundEdit, value); }
        }
        public string BackgroundUpdate
        {
            get { return _backgroundUpdate; }
            set { SetProperty(ref _backgroundUpdate, value); }
        }
        public string BackgroundAccessLib
        {
            get { return _backgroundAccessLib; }
            set { SetProperty(ref _backgroundAccessLib, value); }
        }
        public string BackgroundDeleteBackups
        {
            get { return _backgroundDeleteBackups; }
            set { SetProperty(ref _backgroundDeleteBackups, value); }
        }
        public string BackgroundDelete
        {
            get { return _backgroundDelete; }
            set { SetProperty(ref _backgroundDelete, value); }
        }
        public string BackgroundDownload
        {
            get { return _backgroundDownload; }
            set { SetProperty(ref _backgroundDownload, value); }
        }
        public bool EabledOnFree
        {
            get { return _eabledOnFree; }
            set { SetProperty(ref _eabledOnFree, value); }
        }

        /// <summary>
        /// Browser type affects only EabledOnFree here; all seven commands are created for every
        /// type.
        /// </summary>
        public ManageLibrarySelectionViewModel(OptionsMainViewModel optionsMainVM)
        {
            _optionsMainVm = optionsMainVM;
            if (_optionsMainVm.BrowserType == SmartBrowserType.Free)
            {
                EabledOnFree = false;
            }
            AddRemoveView = new RelayCommand(ExecuteAddRemoveView);
            EditLibView = new RelayCommand(ExecuteEditLibView);
            UpdateView = new RelayCommand(ExecuteUpdateView);
            LibAccessView = new RelayCommand(ExecuteLibAccessView);
            DeleteBackupsView = new RelayCommand(ExecuteDeleteBackupsView);
            DeleteView = new RelayCommand(ExecuteDeleteView);
            DownloadView = new RelayCommand(ExecuteDownloadView);
        }
    
        private void ExecuteAddRemoveView(object obj)
        {
            ResetAllButtonsBackground();
            BackgroundAddRemove = "#A0C3D1";
            _optionsMainVm.SideOptionsVm = new AddRemoveFoldersViewModel(_optionsMainVm, _optionsMainVm.EventAggregator);
        }
        /// <summary>
        /// The name field is disabled for cloud libraries and enabled for others. The panel is
        /// assigned before library information is read from the active location with Edit form
        /// state and Library repository mode, so ActiveLibraryLocation must be set.
        /// </summary>
        private void ExecuteEditLibView(object obj)
        {
            ResetAllButtonsBackground();
            BackgroundEdit = "#A0C3D1";
            _optionsMainVm.LibraryNameEnabledMode = true;
            if (_optionsMainVm.IsCloud)
            {
                _optionsMainVm.LibraryNameEnabledMode = false;
            }
            _optionsMainVm.SideOptionsVm = new EditLibraryInfoViewModel(_optionsMainVm, _optionsMainVm.EventAggregator, _optionsMainVm.MessageService);
            _optionsMainVm.GetLibraryInformation(new XmlInformationProviderArgs(_optionsMainVm.ActiveLibraryLocation.StorageLocation, Global.FormState.Edit, Repository.Repositories.RepositoryMode.Library));
        }

        /// <summary>
        /// Both synchronisation options on the shared settings are switched off before the update
        /// panel opens. Each visit therefore starts with thumbnail update and 3D DWF creation
        /// disabled.
        /// </summary>
        private void ExecuteUpdateView(object obj)
        {
            ResetAllButtonsBackground();
            BackgroundUpdate = "#A0C3D1";
            _optionsMainVm.Settings.UpdateThumbnailsOnSynchronization = false;
            _optionsMainVm.Settings.Create3DDwfOnSynchronization= false;
            _optionsMainVm.SideOptionsVm = new UpdateLibraryViewModel(_optionsMainVm, _optionsMainVm.EventAggregator);
        }

        /// <summary>
        /// The access control, backup deletion and download panels take only the main view model
        /// and its event aggregator.
        /// </summary>
        private void ExecuteLibAccessView(object obj)
        {
            ResetAllButtonsBackground();
            BackgroundAccessLib = "#A0C3D1";
            _optionsMainVm.SideOptionsVm = new LibraryAccessControlViewModel(_optionsMainVm, _optionsMainVm.EventAggregator);
        }
        private void ExecuteDeleteBackupsView(object obj)
        {
            ResetAllButtonsBackground();
            BackgroundDeleteBackups = "#A0C3D1";
            _optionsMainVm.SideOptionsVm = new DeleteBackupsViewModel(_optionsMainVm, _optionsMainVm.EventAggregator);
        }
        /// <summary>
        /// Saved jobs are fetched on each click and passed both directly and wrapped in a
        /// SelectItemVM, so the delete panel and its selector receive the same referenceHolder
        /// instance.
        /// </summary>
        private void ExecuteDeleteView(object obj)
        {
            ResetAllButtonsBackground();
            BackgroundDelete = "#A0C3D1";
            var referenceHolder = SavedJobsData.GetExistingSavedJobs();
            var selectItemVM = new SelectItemVM(referenceHolder);
            _optionsMainVm.SideOptionsVm = new DeleteLibraryViewModel(_optionsMainVm, _optionsMainVm.EventAggregator, _optionsMainVm.MessageService, selectItemVM,referenceHolder);
        }
        private void ExecuteDownloadView(object obj)
        {
            ResetAllButtonsBackground();
            BackgroundDownload = "#A0C3D1";
            _optionsMainVm.SideOptionsVm = new DownloadLibraryViewModel(_optionsMainVm, _optionsMainVm.EventAggregator);
        }

        private void ResetAllButtonsBackground()
        {
            BackgroundAddRemove = "#F6F6F6";
            BackgroundEdit = "#F6F6F6";
            BackgroundUpdate = "#F6F6F6";
            BackgroundAccessLib = "#F6F6F6";
            BackgroundDeleteBackups = "#F6F6F6";
            BackgroundDelete = "#F6F6F6";
            BackgroundDownload = "#F6F6F6";
        }
    }
}
