/*
 * Holds the state for a read-only side panel that reviews library information. It keeps the shared
 * options view model and an enabled-mode flag for binding. Its only command publishes
 * BackToMainEvent with no payload through the injected event aggregator, so any subscriber to that
 * event can return to the main options view.
 */
using DrataRo.Revit.WPFStyles.Base;
using DrataRo.SmartBrowser.UI.ViewModels.Events;
using DrataRo.Wpf.UI.Base;
using Prism.Events;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public class LibraryInformationReviewViewModel : ISideOptionsViewModel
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

        public LibraryInformationReviewViewModel(OptionsMainViewModel optionsMainVm, IEventAggregator eventAggregator, bool isEnabledMode = true)
        {
            _optionsMainVm = optionsMainVm;
            _eventAggregator = eventAggregator;
            IsEnabledMode = isEnabledMode;
            CloseCommand = new RelayCommand(ExecuteCloseCommand);
        }
        /// <summary>
        /// Closing changes neither IsEnabledMode nor anything on the main view model; it only
        /// publishes the event.
        /// </summary>
        private void ExecuteCloseCommand(object obj)
        {
            _eventAggregator.GetEvent<BackToMainEvent>().Publish();
        }
    }
}
