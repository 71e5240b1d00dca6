/*
 * Side panel of the options window for adding folders. It keeps no state of its own and works on
 * the shared OptionsMainViewModel. It validates that view model's AdditionalFolderNameText to
 * enable Apply, switches the two validation messages it exposes, and repeats the check whenever
 * any property of the shared view model changes. Read-and-save and Apply hand off to the shared
 * view model's reader and close logic. Close publishes BackToMainEvent through the Prism event
 * aggregator.
 */
using DrataRo.Common.ValueProviders.Interfaces;
using DrataRo.Revit.WPFStyles.Base;
using DrataRo.SmartBrowser.UI.Common.Enums;
using DrataRo.SmartBrowser.UI.ViewModels.Browser;
using DrataRo.SmartBrowser.UI.ViewModels.Events;
using DrataRo.Utilities.AppDomainUtils;
using DrataRo.SmartBrowser.Mui;
using Prism.Events;
using System.IO;
using System.Windows;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public class AddRemoveFoldersViewModel : ISideOptionsViewModel
    {

        private OptionsMainViewModel _optionsMainVm;
        private IEventAggregator _eventAggregator;

        public OptionsMainViewModel OptionsMainVm
        {
            get { return _optionsMainVm; }
            set { SetProperty(ref _optionsMainVm, value); }
        }

        public RelayCommand CloseCommand { get; private set; }
        public RelayCommand ApplyCommand { get; private set; }
        public RelayCommand ReadAndSaveCommand { get; private set; }

        

        public AddRemoveFoldersViewModel(OptionsMainViewModel optionsMainVM, IEventAggregator eventAggregator)
        {
            _optionsMainVm = optionsMainVM;
            _eventAggregator = eventAggregator;

            CloseCommand = new RelayCommand(ExecuteCloseCommand);
            ApplyCommand = new RelayCommand(ExecuteApplyCommand, CanExecuteApplyCommand);
            ReadAndSaveCommand = new RelayCommand(ExecuteReadAndSaveCommand);

            // Each property change on the shared view model, such as typing in the folder box,
            // makes CanExecuteApplyCommand run again. That repeats the Directory.Exists check and
            // the .rfa scan.
            _optionsMainVm.PropertyChanged += OptionsMainVm_PropertyChanged;
        }

        

        private void OptionsMainVm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.ApplyCommand.OnCanExecuteChanged();
        }

        private void ExecuteCloseCommand(object obj)
        {
            _eventAggregator.GetEvent<BackToMainEvent>().Publish();
        }

        /// <summary>
        /// An empty folder text allows Apply. A path that does not exist, or one with no .rfa file
        /// that the library scan finds beneath it (none where a subfolder can't be read), disables
        /// Apply and shows the matching message while hiding the other.
        /// </summary>
        private bool CanExecuteApplyCommand(object obj)
        {
            if (string.IsNullOrEmpty(_optionsMainVm.AdditionalFolderNameText)) return true;
            else if (!Directory.Exists(_optionsMainVm.AdditionalFolderNameText))
            {
                _optionsMainVm.ElementsExistValidationVisibility = Visibility.Collapsed;
                _optionsMainVm.LocationExistValidationVisibility = Visibility.Visible;
                return false;
            }
            else if (Revit.SmartBrowser.CommonFunctions.CommonFunctions.CollectFilesByPattern(_optionsMainVm.AdditionalFolderNameText, "*.rfa").Count == 0)
            {
                _optionsMainVm.LocationExistValidationVisibility = Visibility.Collapsed;
                _optionsMainVm.ElementsExistValidationVisibility = Visibility.Visible;
                return false;
            }

            _optionsMainVm.ElementsExistValidationVisibility = Visibility.Collapsed;
            _optionsMainVm.LocationExistValidationVisibility = Visibility.Collapsed;
            return true;
        }

        private void ExecuteApplyCommand(object obj)
        {
            // Apply runs the shared view model's OnClose first and then sets its IsApplyEnabled to
            // false.
            _optionsMainVm.OnClose();
            _optionsMainVm.IsApplyEnabled = false;
            OnPropertyChanged("ExecuteApplyCommand");
        }

        private void ExecuteReadAndSaveCommand(object obj)
        {
            // The shared view model runs its reader in AddFolders mode. No folder path is passed
            // from here.
            _optionsMainVm.CallReader(Models.ReaderMode.AddFolders);
        }
    }
}
