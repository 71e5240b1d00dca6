/*
 * Joins the main options view model and the company library repository view model in one window.
 * ViewLoaded forwards to both, main first. Close calls OnClose on both, main first, and then
 * closes the view. Cancel closes the view without calling OnClose on either.
 */
using DrataRo.Wpf.UI.Base;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public class FullOptionsMainViewModel : ViewModelBase
    {
        public OptionsMainViewModel MainVm { get; private set; }    

        public CompanyLibraryRepositoryViewModel CompanyVm { get; private set; }

        /// <summary>
        /// Gets the value indicating the command to close window.
        /// </summary>
        public RelayCommand CloseCommand { get; private set; }

        /// <summary>
        /// Gets the value indicating the command to cancel window.
        /// </summary>
        public RelayCommand CancelCommand { get; private set; }

        public FullOptionsMainViewModel(OptionsMainViewModel mainVm, CompanyLibraryRepositoryViewModel companyVm)
        {
            MainVm = mainVm;
            CompanyVm = companyVm;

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
            // Both OnClose calls run before CloseView; if the first throws, the second and the
            // close are not reached.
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
