/*
 * Shows the number and total size in MB of family backup files under every folder in
 * OptionsMainVm.FamiliesLocations, and deletes them on request. The constructor creates its own
 * BackupsController and reads both values at once, so the main options view model and its families
 * locations must be set before construction. Delete acts only while DeleteAllFamilyBackups is true
 * and then reads the values again through the same method. Close only publishes BackToMainEvent
 * through the event aggregator.
 */
using DrataRo.Revit.SmartBrowser.Controllers;
using DrataRo.Revit.SmartBrowser.Interfaces;
using DrataRo.Revit.WPFStyles.Base;
using DrataRo.SmartBrowser.UI.ViewModels.Events;
using Prism.Commands;
using Prism.Events;
using System;
using System.Linq;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public class DeleteBackupsViewModel:ISideOptionsViewModel
    {
        private IBackupsController _backupsController;
        /// <summary>
        /// Count and size are kept as the text the controller returns and are bound as given.
        /// </summary>
        private string _backupsCount;
        private string _backupsSizeMB;
        /// <summary>
        /// Starts true, so Delete works without the user ticking the box; when false, Delete does
        /// nothing at all.
        /// </summary>
        private bool _deleteAllFamilyBackups = true;
        private OptionsMainViewModel _optionsMainVm;
        private IEventAggregator _eventAggregator;

        public string BackupsCount
        {
            get { return _backupsCount; }
            set { SetProperty(ref _backupsCount, value); }
        }

        public string BackupsSizeMB
        {
            get { return _backupsSizeMB; }
            set { SetProperty(ref _backupsSizeMB, value); }
        }

        public bool DeleteAllFamilyBackups
        {
            get { return _deleteAllFamilyBackups; }
            set { SetProperty(ref _deleteAllFamilyBackups, value); }
        }

        public OptionsMainViewModel OptionsMainVm
        {
            get { return _optionsMainVm; }
            set { SetProperty(ref _optionsMainVm, value); }
        }

        public RelayCommand DeleteCommand { get; private set; }
        public RelayCommand CloseCommand { get; private set; }

        public DeleteBackupsViewModel(OptionsMainViewModel optionsMainVM, IEventAggregator eventAggregator)
        {
            _optionsMainVm = optionsMainVM;
            _eventAggregator = eventAggregator;
            _backupsController = new BackupsController();
            DeleteCommand = new RelayCommand(ExecuteDeleteCommand);
            CloseCommand = new RelayCommand(ExecuteCloseCommand);
            // Called here so the values are there at first display; it dereferences OptionsMainVm,
            // so a null optionsMainVM fails during construction.
            GetBackupsNumberAndSize();
        }

        private void ExecuteCloseCommand(object obj)
        {
            _eventAggregator.GetEvent<BackToMainEvent>().Publish();
        }

        private void ExecuteDeleteCommand(object obj)
        {
            if (DeleteAllFamilyBackups)
            {
                try
                {
                    // Every families location counted below is cleaned, with the pattern "*rfa".
                    // Any exception is swallowed and the counts are then not refreshed.
                    foreach (var folder in OptionsMainVm.FamiliesLocations)
                    {
                        _backupsController.DeleteBacupFiles(folder, "*rfa", "");
                    }
                    GetBackupsNumberAndSize();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Both values come from the same list of locations, so they describe the same set of
        /// folders; it runs once at construction and again after each delete that does not throw.
        /// </summary>
        private void GetBackupsNumberAndSize()
        {
            // Counts and size cover all families locations.
            BackupsCount = _backupsController.GetBackupsNumber(OptionsMainVm.FamiliesLocations);
            BackupsSizeMB = _backupsController.GetBackupsInMB(OptionsMainVm.FamiliesLocations);
        }
    }
}
