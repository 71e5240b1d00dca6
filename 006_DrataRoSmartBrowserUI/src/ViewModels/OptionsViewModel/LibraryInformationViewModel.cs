/*
 * Runs a side panel for viewing and editing the active library's information, switching between a
 * view state (IsEnabledMode true) and an edit state (false). The edit command enters edit state
 * and decides whether the library name on the shared OptionsMainViewModel may be edited. The apply
 * command saves through that view model and returns to view state. The close command publishes
 * BackToMainEvent and sets both flags back to true.
 */
using DrataRo.Global;
using DrataRo.Repository.Repositories;
using DrataRo.Revit.WPFStyles.Base;
using DrataRo.SmartBrowser.DAL.XmlInformationReaders;
using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.UI.Common.Enums;
using DrataRo.SmartBrowser.UI.ViewModels.Events;
using DrataRo.Wpf.UI.Base;
using Prism.Events;
using System.ComponentModel;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public class LibraryInformationViewModel : ISideOptionsViewModel, INotifyPropertyChanged
    {
        private OptionsMainViewModel _optionsMainVm;
        private IEventAggregator _eventAggregator;
        private bool _isEnabledMode = true;

        public OptionsMainViewModel OptionsMainVm
        {
            get { return _optionsMainVm; }
            set { SetProperty(ref _optionsMainVm, value); }
        }
        public bool IsEnabledMode
        {
            get { return _isEnabledMode; }
            set { SetProperty(ref _isEnabledMode, value); }
        }
        public RelayCommand CloseCommand { get; private set; }
        public RelayCommand EditModeCommand { get; private set; }
        public RelayCommand ApplyCommand { get; private set; }

        public LibraryInformationViewModel(OptionsMainViewModel optionsMainVM, IEventAggregator eventAggregator, bool isEnabledMode = true)
        {
            _optionsMainVm = optionsMainVM;
            _eventAggregator = eventAggregator;
            IsEnabledMode = isEnabledMode;
            CloseCommand = new RelayCommand(ExecuteCloseCommand);
            EditModeCommand = new RelayCommand(ExecuteEditModeCommand);
            ApplyCommand = new RelayCommand(ExecuteApplyCommand);
        }
        private void ExecuteCloseCommand(object obj)
        {
            _eventAggregator.GetEvent<BackToMainEvent>().Publish();
            _isEnabledMode = true;
            _optionsMainVm.LibraryNameEnabledMode = true;
        }
        /// <summary>
        /// Local and network libraries may have their name edited. For a cloud library (IsCloud
        /// true), LibraryNameEnabledMode ends false, but the panel still enters edit mode.
        /// </summary>
        private void ExecuteEditModeCommand(object obj)
        {
            _optionsMainVm.LibraryNameEnabledMode = true;
            if (_optionsMainVm.IsCloud)
            {
                _optionsMainVm.LibraryNameEnabledMode = false;
            }
            this.IsEnabledMode = false;
            OnPropertyChanged(nameof(ExecuteEditModeCommand));
        }
        /// <summary>
        /// Both flags are reset before the save, so they are already back in view state if
        /// SaveLibraryInformation throws. The save targets the active library's storage location
        /// with Edit form state and Library repository mode, so ActiveLibraryLocation must be set.
        /// </summary>
        private void ExecuteApplyCommand(object obj)
        {
            IsEnabledMode = true;
            _optionsMainVm.LibraryNameEnabledMode = true;
            _optionsMainVm.SaveLibraryInformation(new XmlInformationProviderArgs(_optionsMainVm.ActiveLibraryLocation.StorageLocation, FormState.Edit, RepositoryMode.Library));
            OnPropertyChanged(nameof(ExecuteApplyCommand));
        }
    }
}
