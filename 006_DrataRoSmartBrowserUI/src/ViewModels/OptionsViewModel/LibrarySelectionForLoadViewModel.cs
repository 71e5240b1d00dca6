/*
 * Drives the choice of storage type when connecting to an existing library. Each of the three
 * commands sets one of IsLocal, IsNetwork and IsCloud true on the shared OptionsMainViewModel and
 * recolours the choice buttons. It also shows or hides the path picker, and switches both the
 * prompt text and whether the library field accepts typing. Unlike the create flow, it never
 * replaces SideOptionsVm, and the cloud choice is always offered.
 */
using DrataRo.Revit.WPFStyles.Base;
using DrataRo.SmartBrowser.Mui;
using System.Text;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public class LibrarySelectionForLoadViewModel : INavigationViewModel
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
        public LibrarySelectionForLoadViewModel(OptionsMainViewModel optionsMainVM)
        {
            _optionsMainVm = optionsMainVM;
            LocalButtonCommand = new RelayCommand(ExecuteLocalButtonCommand);
            NetworkButtonCommand = new RelayCommand(ExecuteNetworkButtonCommand);
            CloudButtonCommand = new RelayCommand(ExecuteCloudButtonCommand);
            // Local is applied first, so the page opens with it selected.
            ExecuteLocalButtonCommand(null);
            _optionsMainVm.LibrarySelectionContent = SmartBrowserMui.GetString("labelConnectFromLocalDrive", "");
            _optionsMainVm.HiddenCloudSelection = false;

        }
        /// <summary>
        /// Local and network both block typed input and prompt for a library file picked through
        /// the visible path selection. They differ only in which flag and which button are set.
        /// </summary>
        private void ExecuteLocalButtonCommand(object obj)
        {
            _optionsMainVm.IsLocal = true;
            _optionsMainVm.IsNetwork = false;
            _optionsMainVm.IsCloud = false;
            _optionsMainVm.PreventEnterLibraryText = true;
            ButtonColorSetter();
            _optionsMainVm.LocationPathSelectionVisibility = System.Windows.Visibility.Visible;
            _optionsMainVm.LoadLibraryText = SmartBrowserMui.GetString("labelSelectLibraryFile", "");
        }
        private void ExecuteNetworkButtonCommand(object obj)
        {
            _optionsMainVm.IsLocal = false;
            _optionsMainVm.IsNetwork = true;
            _optionsMainVm.IsCloud = false;
            _optionsMainVm.PreventEnterLibraryText = true;
            ButtonColorSetter();
            _optionsMainVm.LocationPathSelectionVisibility = System.Windows.Visibility.Visible;
            _optionsMainVm.LoadLibraryText = SmartBrowserMui.GetString("labelSelectLibraryFile", "");

        }
        /// <summary>
        /// For cloud, the path picker is collapsed and PreventEnterLibraryText is false so the
        /// field accepts typing. The prompt switches to the library-name label.
        /// </summary>
        private void ExecuteCloudButtonCommand(object obj)
        {
            _optionsMainVm.IsLocal = false;
            _optionsMainVm.IsNetwork = false;
            _optionsMainVm.IsCloud = true;
            _optionsMainVm.PreventEnterLibraryText = false;
            ButtonColorSetter();
            _optionsMainVm.LocationPathSelectionVisibility = System.Windows.Visibility.Collapsed;
            _optionsMainVm.LoadLibraryText = SmartBrowserMui.GetString("labelWriteLibaryName", "");
        }

        /// <summary>
        /// Same colouring as the create page: the button of the first true flag, checked in the
        /// order local, network, cloud, gets "#A0C3D1" and the others get "#F6F6F6". With no flag
        /// true, nothing changes.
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
