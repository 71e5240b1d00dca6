/*
 * Drives the choice of storage type (local, network or cloud) when a new library is created. Each
 * of the three commands sets exactly one of IsLocal, IsNetwork and IsCloud true on the shared
 * OptionsMainViewModel. It then recolours the three choice buttons, sets which form sections are
 * visible, and puts the result of CreateNewLibViewModel.GetInstance into SideOptionsVm. The
 * constructor applies the local choice first, so the page opens with local selected. All the state
 * it changes lives on the main view model; this class keeps only the reference to it.
 */
using DrataRo.Revit.WPFStyles.Base;
using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.Mui;
using System.Text;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public class LibrarySelectionForCreateViewModel : INavigationViewModel
    {
        private OptionsMainViewModel _optionsMainVm;

        public OptionsMainViewModel OptionsMainVM
        {
            get { return _optionsMainVm; }
            set { SetProperty(ref _optionsMainVm, value); }
        }
        public RelayCommand LocalButtonCommand { get; private set; }
        public RelayCommand NetworkButtonCommand { get; private set; }
        public RelayCommand CloudButtonCommand { get; private set; }
        
        public LibrarySelectionForCreateViewModel(OptionsMainViewModel optionsMainVM)
        {
            _optionsMainVm = optionsMainVM;
            LocalButtonCommand = new RelayCommand(ExecuteLocalButtonCommand);
            NetworkButtonCommand = new RelayCommand(ExecuteNetworkButtonCommand);
            CloudButtonCommand = new RelayCommand(ExecuteCloudButtonCommand);
            ExecuteLocalButtonCommand(null);
            // This label is set once here; the network and cloud commands do not change it.
            _optionsMainVm.LibrarySelectionContent = SmartBrowserMui.GetString("labelCreateOnLocalDrive", "");
            // Net effect: the cloud choice is hidden only when BrowserType is Business, and for
            // every other type HiddenCloudSelection ends false.
            _optionsMainVm.HiddenCloudSelection = true;
            if (_optionsMainVm.BrowserType != SmartBrowserType.Business)
            {
                _optionsMainVm.HiddenCloudSelection = false;
            }
        }
        /// <summary>
        /// Local shows path selection, image path selection and DWF creation. It collapses
        /// library-exists validation, network sharing and workspace selection.
        /// </summary>
        private void ExecuteLocalButtonCommand(object obj)
        {
            _optionsMainVm.IsLocal = true;
            _optionsMainVm.IsNetwork = false;
            _optionsMainVm.IsCloud = false;
            ButtonColorSetter();
            _optionsMainVm.LocationPathSelectionVisibility = System.Windows.Visibility.Visible;
            _optionsMainVm.LibraryExistValidationVisibility = System.Windows.Visibility.Collapsed;
            _optionsMainVm.SharingNetworkLibVisibility = System.Windows.Visibility.Collapsed;
            _optionsMainVm.PngLocationPathSelectionVisibility = System.Windows.Visibility.Visible;
            _optionsMainVm.DwfCreationVisibility = System.Windows.Visibility.Visible;
            _optionsMainVm.WorkspaceSelectionVisibility = System.Windows.Visibility.Collapsed;
            // SideOptionsVm is reassigned on every choice, including a repeat of the current one.
            _optionsMainVm.SideOptionsVm = CreateNewLibViewModel.GetInstance(_optionsMainVm, _optionsMainVm.EventAggregator);
        }
        /// <summary>
        /// Same as local but with the network sharing section shown.
        /// LibraryExistValidationVisibility is not written here, so it keeps whatever the previous
        /// command set (Collapsed after a local choice).
        /// </summary>
        private void ExecuteNetworkButtonCommand(object obj)
        {
            _optionsMainVm.IsLocal = false;
            _optionsMainVm.IsNetwork = true;
            _optionsMainVm.IsCloud = false;
            ButtonColorSetter();
            _optionsMainVm.LocationPathSelectionVisibility = System.Windows.Visibility.Visible;
            _optionsMainVm.SharingNetworkLibVisibility = System.Windows.Visibility.Visible;
            _optionsMainVm.PngLocationPathSelectionVisibility = System.Windows.Visibility.Visible;
            _optionsMainVm.DwfCreationVisibility = System.Windows.Visibility.Visible;
            _optionsMainVm.WorkspaceSelectionVisibility = System.Windows.Visibility.Collapsed;
            _optionsMainVm.SideOptionsVm = CreateNewLibViewModel.GetInstance(_optionsMainVm, _optionsMainVm.EventAggregator);
        }
        /// <summary>
        /// Cloud replaces the location path and DWF creation sections with workspace selection,
        /// while image path selection stays visible.
        /// </summary>
        private void ExecuteCloudButtonCommand(object obj)
        {
            _optionsMainVm.IsLocal = false;
            _optionsMainVm.IsNetwork = false;
            _optionsMainVm.IsCloud = true;
            ButtonColorSetter();
            _optionsMainVm.LocationPathSelectionVisibility = System.Windows.Visibility.Collapsed;
            _optionsMainVm.SharingNetworkLibVisibility = System.Windows.Visibility.Collapsed;
            _optionsMainVm.PngLocationPathSelectionVisibility = System.Windows.Visibility.Visible;
            _optionsMainVm.DwfCreationVisibility = System.Windows.Visibility.Collapsed;
            _optionsMainVm.WorkspaceSelectionVisibility = System.Windows.Visibility.Visible;
            _optionsMainVm.SideOptionsVm = CreateNewLibViewModel.GetInstance(_optionsMainVm, _optionsMainVm.EventAggregator);
        }

        /// <summary>
        /// The button whose flag is true gets "#A0C3D1" and the other two get "#F6F6F6", so exactly
        /// one button is highlighted. Flags are tested in the order local, network, cloud; if none
        /// is true, the colours stay as they were.
        /// </summary>
        private void ButtonColorSetter()
        {
            if (_optionsMainVm.IsLocal)
            {
                _optionsMainVm.BackgroundColorForLocal = "#A0C3D1";
                _optionsMainVm.BackgroundColorForNetwork = "#F6F6F6";
                _optionsMainVm.BackgroundColorForCloud = "#F6F6F6";

            }
            else if (_optionsMainVm.IsNetwork)
            {
                _optionsMainVm.BackgroundColorForLocal = "#F6F6F6";
                _optionsMainVm.BackgroundColorForNetwork = "#A0C3D1";
                _optionsMainVm.BackgroundColorForCloud = "#F6F6F6";
            }
            else if (_optionsMainVm.IsCloud)
            {
                _optionsMainVm.BackgroundColorForLocal = "#F6F6F6";
                _optionsMainVm.BackgroundColorForNetwork = "#F6F6F6";
                _optionsMainVm.BackgroundColorForCloud = "#A0C3D1";
            }
        }
    }
}
