using DrataRo.SmartBrowser.UI.ViewModels.Events;
using Prism.Events;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    /// <summary>
    /// Side panel that updates the selected library: the view offers the two synchronization
    /// extras of the settings, shows the library's synchronization status and starts the
    /// synchronization through the main options view model.
    /// </summary>
    public class UpdateLibraryViewModel : ISideOptionsViewModel
    {
        private OptionsMainViewModel _optionsMainVm;
        private IEventAggregator _eventAggregator;

        /// <summary>
        /// The main options view model whose settings, status and synchronize command the view binds.
        /// </summary>
        public OptionsMainViewModel OptionsMainVm
        {
            get { return _optionsMainVm; }
            set { SetProperty(ref _optionsMainVm, value); }
        }

        /// <summary>
        /// Goes back to the main options view.
        /// </summary>
        public RelayCommand CloseCommand { get; private set; }

        /// <summary>
        /// A panel over the given options view model.
        /// </summary>
        public UpdateLibraryViewModel(OptionsMainViewModel optionsMainVM, IEventAggregator eventAggregator)
        {
            _optionsMainVm = optionsMainVM;
            _eventAggregator = eventAggregator;
            CloseCommand = new RelayCommand(ExecuteCloseCommand);
        }

        private void ExecuteCloseCommand(object obj)
        {
            _eventAggregator.GetEvent<BackToMainEvent>().Publish();
        }
    }
}
