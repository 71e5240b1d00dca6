/*
 * Hosts the options main view model and the company library view model in one window and forwards
 * ViewLoaded to both. Close lets each run OnClose before closing, and for the company view model
 * that saves the active library when its storage file exists. Cancel closes with the same result
 * but skips OnClose, so nothing is saved.
 */
using DrataRo.Revit.WPFStyles.Base;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public class BrowserOptionsMainViewNewViewModel : ViewModelBase
    {
        public OptionsMainViewModel MainVm { get; private set; }
        public CompanyLibraryRepositoryViewModel CompanyVm { get; private set; }

        public RelayCommand CloseCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }

        public BrowserOptionsMainViewNewViewModel(OptionsMainViewModel mainVm, CompanyLibraryRepositoryViewModel companyVm)
        {
            this.MainVm = mainVm;
            this.CompanyVm = companyVm;

            CloseCommand = new RelayCommand(ExecuteCloseCommand);
            CancelCommand = new RelayCommand(ExecuteCancelCommand);

        }

        public override void ViewLoaded()
        {
            MainVm.ViewLoaded();
            CompanyVm.ViewLoaded();
        }
        private void ExecuteCloseCommand(object obj)
        {
            MainVm.OnClose();
            CompanyVm.OnClose();
            CloseView(true);
        }
        private void ExecuteCancelCommand(object obj)
        {
            CloseView(true);
        }

    }
}
