/*
 * Runs a side panel for loading an existing library. It keeps IsLoadEnabled in step with the
 * shared OptionsMainViewModel by listening to its PropertyChanged event from construction until
 * close. Closing returns the main view model to Edit state, detaches the listener, calls
 * LoadRemoveOnBack, and publishes BackToMainEvent.
 */
using DrataRo.Global;
using DrataRo.Revit.WPFStyles.Base;
using DrataRo.SmartBrowser.DAL.XmlInformationReaders;
using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.SmartBrowser.Mui;
using DrataRo.SmartBrowser.UI.Common.Enums;
using DrataRo.SmartBrowser.UI.ViewModels.Events;
using DrataRo.Wpf.UI.Base;
using Prism.Events;
using System.ComponentModel;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public class LoadExistingLibraryViewModel : ISideOptionsViewModel
    {
        private OptionsMainViewModel _optionsMainVm;
        private bool _isLoadEnabled;
        private IEventAggregator _eventAggregator;

        public OptionsMainViewModel OptionsMainVm
        {
            get { return _optionsMainVm; }
            set { SetProperty(ref _optionsMainVm, value); }
        }
        public bool IsLoadEnabled
        {
            get { return _isLoadEnabled; }
            set { SetProperty(ref _isLoadEnabled, value); }
        }
        public RelayCommand CloseCommand { get; private set; }
        public LoadExistingLibraryViewModel(OptionsMainViewModel optionsMainVM, IEventAggregator eventAggregator)
        {
            _optionsMainVm = optionsMainVM;
            _eventAggregator = eventAggregator;
            CloseCommand = new RelayCommand(ExecuteCloseCommand);
            // The handler is removed when the panel is closed.
            _optionsMainVm.PropertyChanged += _optionsMainVm_PropertyChanged;
        }

        /// <summary>
        /// Reacts to every property change, whatever its name. Loading is allowed for non-local
        /// libraries, or for local ones once a location text is entered: local with empty text
        /// gives false, while cloud with empty text gives true. Until the first change arrives,
        /// IsLoadEnabled stays false.
        /// </summary>
        private void _optionsMainVm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_optionsMainVm.StorageLibraryLocationText != string.Empty || !_optionsMainVm.IsLocal)
            {
                IsLoadEnabled = true;
            }
            else
            {
                IsLoadEnabled = false;
            }
        }
        private void ExecuteCloseCommand(object obj)
        {
            _optionsMainVm.State = OptionsMainVMState.Edit;
            // Detaching before LoadRemoveOnBack means any property changes that call raises no
            // longer reach the handler.
            _optionsMainVm.PropertyChanged -= _optionsMainVm_PropertyChanged;
            _optionsMainVm.LoadRemoveOnBack();
            _eventAggregator.GetEvent<BackToMainEvent>().Publish();
        }
    }
}
