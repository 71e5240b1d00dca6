/*
 * Gathers creator and picture details for a new library on the shared OptionsMainViewModel. The
 * constructor seeds defaults by library kind, and the picture command overwrites the image on both
 * LibInformation and LibraryInformationVm. Back returns the side panel to the
 * ConfigureLibraryViewModel it was given. Create runs the reader in AddInformation mode and closes
 * the options view with a positive result. Close delegates to that configure view model's
 * CreateNewVm.
 */
using DrataRo.SmartBrowser.DAL;
using DrataRo.SmartBrowser.UI.Common.Enums;
using DrataRo.Revit.WPFStyles.Base;
using DrataRo.Utilities.AppDomainUtils;
using DrataRo.SmartBrowser.Mui;
using System.Windows;
using DrataRo.SmartBrowser.Models;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public class AdditionalInformationViewModel : ISideOptionsViewModel
    {
        private ConfigureLibraryViewModel _configureLibraryVM;

        private bool _personCreatedEnabled;
        /// <summary>
        /// Pack URIs of default pictures inside this assembly's resources, one for local libraries
        /// and one for cloud libraries.
        /// </summary>
        private string _defaultLocalImage = "pack://application:,,,/DrataRo.SmartBrowser.UI;component/Resources/localDefault.png";
        private string _defaultCloudImage = "pack://application:,,,/DrataRo.SmartBrowser.UI;component/Resources/cloudDefault.png";
        private OptionsMainViewModel _optionsMainVm;

        public bool PersonCreatedEnabled
        {
            get { return _personCreatedEnabled; }
            set { SetProperty(ref _personCreatedEnabled, value); }
        }

        public OptionsMainViewModel OptionsMainVM
        {
            get { return _optionsMainVm; }
            set { SetProperty(ref _optionsMainVm, value); }
        }

        public RelayCommand BackCommand { get; private set; }
        public RelayCommand CreateCommand { get; private set; }
        public RelayCommand CloseCommand { get; private set; }
        public RelayCommand PictureSelectionCommand { get; private set; }

        

        public AdditionalInformationViewModel(OptionsMainViewModel optionsMainVM, ConfigureLibraryViewModel configureLibraryVM)
        {
            _configureLibraryVM = configureLibraryVM;
            _optionsMainVm = optionsMainVM;

            InitCommands();

            // A local library shows the local picture in both models and lets the user type a
            // creator. A cloud library sets the cloud picture only on LibInformation, leaves
            // LibraryInformationVm without a picture, and takes the creator from the signed-in
            // account with the field disabled.
            if (_optionsMainVm.IsLocal)
            {
                _optionsMainVm.LibInformation.Image = _defaultLocalImage;
                _optionsMainVm.LibraryInformationVm.Image = _defaultLocalImage;
                _optionsMainVm.LibInformation.PersonCreated = string.Empty;
                this.PersonCreatedEnabled =true;
            }                
            else
            {
                _optionsMainVm.LibInformation.Image = _defaultCloudImage;
                _optionsMainVm.LibraryInformationVm.Image = string.Empty;
                // Without a signed-in user the creator stays empty.
                _optionsMainVm.LibInformation.PersonCreated = _optionsMainVm.SBApi?.CurrentUser?.email;
                this.PersonCreatedEnabled = false;
            }
                
        }

        private void InitCommands()
        {
            BackCommand = new RelayCommand(ExecuteBackCommand);
            CreateCommand = new RelayCommand(ExecuteCreateCommand);
            CloseCommand = new RelayCommand(ExecuteCloseCommand);
            PictureSelectionCommand = new RelayCommand(ExecutePictureSelectionCommand);
        }

        private void ExecuteBackCommand(object obj)
        {
            // Going back swaps the side panel and resets the window title, while values entered
            // here stay on LibInformation.
            OptionsMainVM.SideOptionsVm = _configureLibraryVM;
            OptionsMainVM.WindowContentText = SmartBrowserMui.GetString("labelConfigureYourLibrary", "");
        }

        private void ExecuteCloseCommand(object obj)
        {
            _optionsMainVm.State = OptionsMainVMState.Edit;
            _configureLibraryVM.CreateNewVm.ExecuteCloseCommand(obj);
        }

        private void ExecuteCreateCommand(object obj)
        {
            // The reader runs before the library is flagged as created and the state returns to
            // Edit. Only after that is the view closed with true.
            _optionsMainVm.CallReader(ReaderMode.AddInformation);
            _optionsMainVm.NewLibCreated = true;
            _optionsMainVm.State = OptionsMainVMState.Edit;
            _optionsMainVm.CloseView(true);
        }

        private void ExecutePictureSelectionCommand(object obj)
        {
            System.Windows.Forms.OpenFileDialog picDialog = new System.Windows.Forms.OpenFileDialog();
            picDialog.Multiselect = false;
            picDialog.Filter = "Image files |*.jpg;*.png";

            // Cancelling the dialog leaves both picture values as they were.
            if (picDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _optionsMainVm.LibInformation.Image = picDialog.FileName;
                _optionsMainVm.LibraryInformationVm.Image = picDialog.FileName;
            }
        }
    }
}
