using DrataRo.Revit.WPFStyles.Base;
using DrataRo.SmartBrowser.Mui;
using DrataRo.SmartBrowser.UI.Common.Enums;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    /// <summary>
    /// View model for <see cref="Options.ConfigureLibrary" />.
    /// </summary>
    public class ConfigureLibraryViewModel : ISideOptionsViewModel
    {
        /// <summary>
        /// Instance of the <see cref="CreateNewLibViewModel"/> class.
        /// </summary>
        private CreateNewLibViewModel _createNewVm;

        /// <summary>
        /// Gets the view model of the previous screen.
        /// </summary>
        public CreateNewLibViewModel CreateNewVm { get { return _createNewVm; } }

        /// <summary>
        /// Back Command
        /// </summary>
        public RelayCommand BackCommand { get; private set; }

        /// <summary>
        /// Instance of the <see cref="OptionsMainViewModel"/> class.
        /// </summary>
        private OptionsMainViewModel _optionsMainVm;

        /// <summary>
        /// Main options view model
        /// </summary>
        public OptionsMainViewModel OptionsMainVM { get { return _optionsMainVm; } set { SetProperty(ref _optionsMainVm, value); } }

        /// <summary>
        /// Next Command
        /// </summary>
        public RelayCommand NextCommand { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigureLibraryViewModel"/> class.
        /// </summary>
        /// <param name="optionsMainVM"><see cref="OptionsMainViewModel"/></param>
        /// <param name="createNewLibVM"><see cref="CreateNewLibViewModel"/></param>
        public ConfigureLibraryViewModel(OptionsMainViewModel optionsMainVM, CreateNewLibViewModel createNewLibVM)
        {
            _createNewVm = createNewLibVM;
            _optionsMainVm = optionsMainVM;
            NextCommand = new RelayCommand(ExecuteNextCommand, CanExecuteNextCommand);
            BackCommand = new RelayCommand(ExecuteBackCommand);
            // Any property change on the main view model re-queries Next, so the button follows
            // edits to paths and names without its own bindings.
            _optionsMainVm.PropertyChanged += OptionsMainVm_PropertyChanged;
        }

        /// <summary>
        /// Property changed event
        /// </summary>
        /// <param name="sender">Instance</param>
        /// <param name="e">Property info</param>
        private void OptionsMainVm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NextCommand.OnCanExecuteChanged();
        }

        /// <summary>
        /// Command executed when "Next" button is clicked.
        /// </summary>
        /// <param name="obj">Parameter</param>
        private void ExecuteNextCommand(object obj)
        {
            _optionsMainVm.SideOptionsVm = new AdditionalInformationViewModel(_optionsMainVm, this);
            _optionsMainVm.WindowContentText = SmartBrowserMui.GetString("labelAdditionalnformation");
        }

        /// <summary>
        /// Command can be executed if properties are filled.
        /// </summary>
        /// <param name="obj">Parameter</param>
        /// <returns>Command enabled or disabled</returns>
        private bool CanExecuteNextCommand(object obj)
        {
            string libraryXMLPath = Path.Combine(_optionsMainVm.StorageLibraryLocationText, _optionsMainVm.StorageLibraryNameText + ".xml");
            // Empty paths disable Next without showing any validation message; the messages are
            // for paths that are filled in but wrong.
            if (_optionsMainVm.FamiliesLocationText == string.Empty || _optionsMainVm.ExtraFilesLocationText == string.Empty)
            {
                return false;
            }
            // The checks stop at the first failure and show only that failure's message. Messages
            // from earlier failures stay visible until every check passes and lines below collapse
            // them.
            if (!Directory.Exists(_optionsMainVm.FamiliesLocationText))
            {
                _optionsMainVm.LocationExistValidationVisibility = Visibility.Visible;
                return false;
            }
            if (!Directory.Exists(_optionsMainVm.ExtraFilesLocationText))
            {
                _optionsMainVm.PngLocationExistValidationVisibility = Visibility.Visible;
                return false;
            }
            // The search includes subfolders, as the library scan does, and one .rfa file it finds
            // under the families folder is enough to pass (it finds none where a subfolder can't be
            // read).
            if (Revit.SmartBrowser.CommonFunctions.CommonFunctions.CollectFilesByPattern(_optionsMainVm.FamiliesLocationText, "*.rfa").Count == 0)
            {
                _optionsMainVm.ElementsExistValidationVisibility = Visibility.Visible;
                return false;
            }
            else
            {
                _optionsMainVm.ElementsExistValidationVisibility = Visibility.Collapsed;
            }
            // This is reached only when all checks pass, so the missing-folder messages are hidden
            // only then.
            _optionsMainVm.PngLocationExistValidationVisibility = Visibility.Collapsed;
            _optionsMainVm.LocationExistValidationVisibility = Visibility.Collapsed;
            return true;
        }

        /// <summary>
        /// Command executed when "Back" button is clicked.
        /// </summary>
        /// <param name="obj">Parameter</param>
        private void ExecuteBackCommand(object obj)
        {
            // Back returns to the same create-library instance, so the name and location already
            // entered are kept.
            _optionsMainVm.SideOptionsVm = _createNewVm;
            _optionsMainVm.WindowContentText = SmartBrowserMui.GetString("labelCreateNewLibrary");
        }
    }
}
