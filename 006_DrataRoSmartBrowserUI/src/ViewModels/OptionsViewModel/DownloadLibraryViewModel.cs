/*
 * Holds a default download folder picked with a folder dialog and a command that downloads the
 * active cloud location's library into it. The download command builds a new DownloadLibrary from
 * the active cloud location's ID and the current DefaultDownloadPath each time it runs. It is
 * enabled only while ActiveCloudLocation is not null. LocationExistValidationVisibility starts
 * collapsed and is changed nowhere in this class.
 */
using DrataRo.Revit.WPFStyles.Base;
using DrataRo.SmartBrowser.DAL.LibraryDownloader.DownloadController;
using Prism.Events;
using System.Windows;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    /// <summary>
    /// Lets the user choose a default folder for library downloads, and download the cloud library
    /// chosen in the options screen.
    /// </summary>
    public class DownloadLibraryViewModel: ISideOptionsViewModel
    {
        private Visibility _locationExistValidationVisibility = Visibility.Collapsed;
        /// <summary>
        /// Null until a folder is chosen; whatever it holds is passed to the download as
        /// SelectedPath.
        /// </summary>
        private string _defaultDownloadPath;
        private OptionsMainViewModel _optionsMainVm;
        private IEventAggregator _eventAggregator;

        public Visibility LocationExistValidationVisibility
        {
            get { return _locationExistValidationVisibility; }
            set { SetProperty(ref _locationExistValidationVisibility , value); }
        }

        public string DefaultDownloadPath
        {
            get { return _defaultDownloadPath; }
            set { SetProperty(ref _defaultDownloadPath , value); }
        }

        public OptionsMainViewModel OptionsMainVm
        {
            get { return _optionsMainVm; }
            set { SetProperty(ref _optionsMainVm , value); }
        }

        public RelayCommand CloseCommand { get; private set; }
        public RelayCommand BrowseDefaultDownloadPathCommand { get; private set; }

        /// <summary>
        /// Asks for a folder and downloads the chosen cloud library's index and files into it.
        /// </summary>
        public RelayCommand DownloadCommand { get; private set; }

        public DownloadLibraryViewModel(OptionsMainViewModel optionsMainVM, IEventAggregator eventAggregator)
        {
            _optionsMainVm = optionsMainVM;
            _eventAggregator = eventAggregator;
            CloseCommand = new RelayCommand(ExecuteCloseCommand);
            BrowseDefaultDownloadPathCommand = new RelayCommand(ExecuteBrowseDefaultDownloadPathCommand);
            // The ID and path are read when the command runs, not when it is built, so later
            // changes to the active location or folder are used.
            DownloadCommand = new RelayCommand(o => new DownloadLibrary(_optionsMainVm.ActiveCloudLocation.ID) { SelectedPath = DefaultDownloadPath }.ExecuteDownload(), o => _optionsMainVm.ActiveCloudLocation != null);
        }

        private void ExecuteCloseCommand(object obj)
        {
            _eventAggregator.GetEvent<Events.BackToMainEvent>().Publish();
        }

        private void ExecuteBrowseDefaultDownloadPathCommand(object obj)
        {
            System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            // A cancelled dialog leaves DefaultDownloadPath as it was.
            if (folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                DefaultDownloadPath = folderDialog.SelectedPath;
            }
        }
    }
}
