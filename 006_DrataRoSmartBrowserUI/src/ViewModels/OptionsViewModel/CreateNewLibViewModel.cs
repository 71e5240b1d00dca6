using Prism.Commands;
using System.Windows;
using System.ComponentModel;
using DrataRo.SmartBrowser.UI.Common.Enums;
using DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel;
using System;
using System.IO;
using DrataRo.Utilities.AppDomainUtils;
using DrataRo.SmartBrowser.Mui;
using Prism.Events;
using DrataRo.SmartBrowser.UI.ViewModels.Events;
using DrataRo.Wpf.UI.Base;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    /// <summary>
    /// First panel of the new-library flow. Next leads to ConfigureLibraryViewModel.
    /// </summary>
    public class CreateNewLibViewModel : ISideOptionsViewModel
    {
        /// <summary>
        /// One instance is shared for the whole process and reused every time the panel is opened
        /// again.
        /// </summary>
        private static CreateNewLibViewModel _instance;

        /// <summary>
        /// Instance of the <see cref="OptionsMainViewModel"/> class.
        /// </summary>
        private OptionsMainViewModel _optionsMainVm;

        /// <summary>
        /// Prism event aggregator
        /// </summary>
        IEventAggregator _eventAggregator;

        /// <summary>
        /// Every call rebinds the instance to the given main view model and aggregator, but the
        /// property-changed handler is attached only once, on first creation.
        /// </summary>
        public static CreateNewLibViewModel GetInstance(OptionsMainViewModel optionsMainVM, IEventAggregator eventAggregator)
        {
            bool isNewlyCreated = false;
            if (_instance is null)
            {
                _instance = new CreateNewLibViewModel();
                isNewlyCreated = true;
            }
            _instance.InitializeProps(optionsMainVM, eventAggregator);
            // Subscribing only on first creation keeps handlers from stacking on repeated calls.
            // The handler stays attached to the main view model passed at that first call.
            _instance.SetPropertyEvents(isNewlyCreated);
            return _instance;
        }

        /// <summary>
        /// Main options view model
        /// </summary>
        public OptionsMainViewModel OptionsMainVM
        {
            get { return _optionsMainVm; }
            set { SetProperty(ref _optionsMainVm, value); }
        }

        /// <summary>
        /// Get the value indicating the command to close current window.
        /// </summary>
        public RelayCommand CloseCommand { get; private set; }

        /// <summary>
        /// Get the value indicating the command to switch to next screen.
        /// </summary>
        public RelayCommand NextCommand { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateNewLibViewModel"/> class.
        /// </summary>
        public CreateNewLibViewModel()
        {
            CloseCommand = new RelayCommand(ExecuteCloseCommand);
            NextCommand = new RelayCommand(ExecuteNextCommand, CanExecuteNextCommand);
        }

        public void SetPropertyEvents(bool isNewInstance)
        {
            if (isNewInstance)
            {
                _optionsMainVm.PropertyChanged += OptionsMainVm_PropertyChanged;
            }
        }

        //Needed when there is navigation on the same view.
        public void InitializeProps(OptionsMainViewModel optionsMainVM, IEventAggregator eventAggregator)
        {
            this.SetProperty(ref _optionsMainVm, optionsMainVM);
            this.SetProperty(ref _eventAggregator, eventAggregator);
            // Workspaces are reloaded on every entry while workspace selection is shown.
            if (_optionsMainVm.WorkspaceSelectionVisibility == Visibility.Visible)
            {
                _optionsMainVm.GetWorkspaces();
            }
            // The main view model holds this Next command so it can refer to it directly.
            _optionsMainVm.CreateNewLibNextCommand = NextCommand;
        }

        /// <summary>
        /// Library property changed event.
        /// </summary>
        /// <param name="sender">Sender instance</param>
        /// <param name="e">Property changed data</param>
        private void OptionsMainVm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any exception while re-querying Next is swallowed so a property change never fails
            // because of this panel.
            try {
                NextCommand.OnCanExecuteChanged();
            } catch (Exception) { }
        }

        /// <summary>
        /// Command executed when "Close" button is clicked.
        /// </summary>
        /// <param name="obj">Parameter</param>
        public void ExecuteCloseCommand(object obj)
        {
            _optionsMainVm.State = OptionsMainVMState.Edit;
            _eventAggregator.GetEvent<BackToMainEvent>().Publish();
        }

        /// <summary>
        /// Command can be executed if properties are filled.
        /// </summary>
        /// <param name="obj">Parameter</param>
        /// <returns>Command enabled or disabled</returns>
        private bool CanExecuteNextCommand(object obj)
        {
            // Cloud libraries need only a non-empty name and no validation errors on the main view
            // model. The location is not checked.
            if (_optionsMainVm.IsCloud)
            {
                if (string.IsNullOrEmpty(_optionsMainVm.StorageLibraryNameText))
                {
                    return false;
                }

                if (_optionsMainVm.HasErrors)
                {
                    return false;
                }
            }
            else
            {
                // The XML path is built only when a location is given. For example, location
                // C:\Libs with name Doors gives C:\Libs\Doors.xml.
                string libraryXMLPath = string.Empty;
                if (!string.IsNullOrEmpty(_optionsMainVm.StorageLibraryLocationText))
                {
                    libraryXMLPath = Path.Combine(_optionsMainVm.StorageLibraryLocationText, _optionsMainVm.StorageLibraryNameText + ".xml");
                }

                if (_optionsMainVm.StorageLibraryNameText == string.Empty || _optionsMainVm.StorageLibraryLocationText == string.Empty)
                {
                    return false;
                }
                // A library file with the same name in that folder blocks Next and shows the
                // "library exists" message.
                if (File.Exists(libraryXMLPath))
                {
                    _optionsMainVm.LibraryExistValidationVisibility = Visibility.Visible;
                    return false;
                }
                else if (!Directory.Exists(_optionsMainVm.StorageLibraryLocationText) && _optionsMainVm.StorageLibraryLocationText != string.Empty)
                {
                    _optionsMainVm.LocationExistValidationVisibility = Visibility.Visible;
                    return false;

                }
                else
                {
                    // Both messages are hidden only when the name is free and the folder exists.
                    _optionsMainVm.LibraryExistValidationVisibility = Visibility.Collapsed;
                    _optionsMainVm.LocationExistValidationVisibility = Visibility.Collapsed;
                }
            }

            return true;
        }

        /// <summary>
        /// Command executed when "Next" button is clicked.
        /// </summary>
        /// <param name="obj">Parameter</param>
        private void ExecuteNextCommand(object obj)
        {
            // Each Next builds a new configure panel with this instance as its Back target.
            _optionsMainVm.SideOptionsVm = new ConfigureLibraryViewModel(_optionsMainVm, this);
            _optionsMainVm.WindowContentText = SmartBrowserMui.GetString("labelConfigureYourLibrary");
        }
    }
}
