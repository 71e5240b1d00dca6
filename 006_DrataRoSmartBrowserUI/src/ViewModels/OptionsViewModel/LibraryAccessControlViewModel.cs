/*
 * Exposes the main options view model for binding and a Close command. Close only publishes
 * BackToMainEvent through the event aggregator; nothing else in this class changes state.
 */
using DrataRo.Revit.WPFStyles.Base;
using Prism.Events;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public class LibraryAccessControlViewModel : ISideOptionsViewModel
    {
        private OptionsMainViewModel _optionsMainVm;
        private IEventAggregator _eventAggregator;

        public OptionsMainViewModel OptionsMainVm
        {
            get { return _optionsMainVm; }
            set { SetProperty(ref _optionsMainVm, value); }
        }

        public RelayCommand CloseCommand { get; private set; }

        /// <summary>
        /// Neither argument is checked; a null event aggregator fails only when Close runs.
        /// </summary>
        public LibraryAccessControlViewModel(OptionsMainViewModel optionsMainVM, IEventAggregator eventAggregator)
        {
            _optionsMainVm = optionsMainVM;
            _eventAggregator = eventAggregator;

            CloseCommand = new RelayCommand(ExecuteCloseCommand);
        }

        private void ExecuteCloseCommand(object obj)
        {
            _eventAggregator.GetEvent<Events.BackToMainEvent>().Publish();
        }
    }
}
