/*
 * View model for a modeless help window that shows help pages either online or from an offline
 * copy under the roaming application data folder. The constructor subscribes to three aggregator
 * events (new help key, main window moved, sync button), builds the folder tree and seed files,
 * loads Help.xml into OfflineItemsList, and renders the first page. A sync downloads the online
 * content, points its images at local files and saves Help.xml. The offline toggle is written back
 * only once a sync date exists. LoadFoldersStructure sets the folder paths, so it must run before
 * anything that combines them.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.IO;
using System.Reflection;
using DrataRo.Wpf.UI.Events;
using DrataRo.Wpf.UI.Base;
using Prism.Events;
using System.Threading.Tasks;
using DrataRo.Utilities;

namespace DrataRo.CommonControls.UI.ToolTipModlessWindow
{
    public class TooltipModlessViewModel : ViewModelBaseWithUIValidation
    {
        #region private

        #region Properties

        private string _pageSource;
        private double _actualWidth;
        private double _actualHeight;
        private double _top;
        private double _left;
        private Visibility _defaultPageVisibility;
        private bool _isOfflineModeEnabled;
        /// <summary>
        /// Static, so every instance shares whichever value the most recent LoadFoldersStructure
        /// assigned.
        /// </summary>
        private static string _helpFilesPath;
        private string _imagesPath;
        private HelpItemsList _offlineItemsList;
        private bool _isSyncModeOn;

        #endregion

        #region Fields
        /// <summary>
        /// Combined in order into ApplicationData\Tools 4 Revit\Help Files\Images.
        /// </summary>
        private readonly string _applicationDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        private readonly string _toolsForRevitFolder = "Tools 4 Revit";
        private readonly string _helpFilesFolder = "Help Files";
        private readonly string _imagesFolder = "Images";

        #endregion

        #endregion

        #region Public Members

        #region Constructors
        public TooltipModlessViewModel()
        {
            //Events Registration

            EventAgregatorProvider.GetWpfUIEventAggregator()
                .GetEvent<UpdateToolTipHelpWindowEvent>()
                .Subscribe(UpdateToolTipHelpWindowPayloadChanged);
            EventAgregatorProvider.GetWpfUIEventAggregator()
            .GetEvent<MainWindowLocationChangedEvent>()
                .Subscribe(MainWindowLocationPayloadChanged);
            // The handler awaits the sync, which runs on a thread-pool task, so the subscription
            // callback returns at the first await.
            EventAgregatorProvider.GetWpfUIEventAggregator()
                .GetEvent<PressWindowsChromeSyncButtonEvent>().Subscribe(async () =>
                {
                    await this.SyncOfflineContentCommandExecute();
                });


            DefaultPageVisibility = Visibility.Visible;
            OfflineModeChangedCommand = new RelayCommand(OfflineModeChangedCommandExecute);
            // Must come before the next line: it assigns _helpFilesPath and, on first run, writes
            // a Help.xml with a null LastSyncDate.
            LoadFoldersStructure();

            _offlineItemsList = AppDomainUtils.ApplicationData.DeserializeXml(typeof(HelpItemsList), Path.Combine(_helpFilesPath, "Help.xml")) as HelpItemsList;

            // The offline option becomes available only after a sync has stored a LastSyncDate.
            IsOfflineModeEnabled = OfflineItemsList.LastSyncDate != null;

            // A null key asks the provider for its page without a specific help entry. The field
            // is assigned directly, so PageSource is raised by hand.
            _pageSource = HelpPageContent(null);

            OnPropertyChanged("PageSource");

        }


        #endregion
        public Visibility DefaultPageVisibility
        {
            get => _defaultPageVisibility;

            set => SetProperty(ref _defaultPageVisibility, value);
        }
        public bool IsSyncModeOn
        {
            get => _isSyncModeOn;

            set => SetProperty(ref _isSyncModeOn, value);
        }
        public HelpItemsList OfflineItemsList
        {
            get => _offlineItemsList;

            set => SetProperty(ref _offlineItemsList, value);
        }
        public bool IsOfflineModeEnabled
        {
            get => _isOfflineModeEnabled;

            set => SetProperty(ref _isOfflineModeEnabled, value);
        }
        public string PageSource
        {
            get => _pageSource;

            set => SetProperty(ref _pageSource, value);
        }
        public double ActualWidth
        {
            get => _actualWidth;

            set => SetProperty(ref _actualWidth, value);
        }
        public double ActualHeight
        {
            get => _actualHeight;

            set => SetProperty(ref _actualHeight, value);
        }
        public double Top
        {
            get => _top;

            set => SetProperty(ref _top, value);
        }
        public double Left
        {
            get => _left;

            set => SetProperty(ref _left, value);
        }
        public ICommand OfflineModeChangedCommand { get; set; }

        #endregion

        #region EventSubscription

        /// <summary>
        /// Null or empty keys are ignored, and the current page stays shown.
        /// </summary>
        private void UpdateToolTipHelpWindowPayloadChanged(UpdateToolTipHelpWindowPayload payload)
        {
            if (!string.IsNullOrEmpty(payload.HelpKey))
            {
                _pageSource = HelpPageContent(payload.HelpKey);
                OnPropertyChanged("PageSource");
            }
        }
        private void MainWindowLocationPayloadChanged(MainWindowLocationChangedPayload payload)
        {
            Left = payload.Left;
            Top = payload.Top;
            OnPropertyChanged("Top");
            OnPropertyChanged("Left");
        }

        #endregion

        #region Private

        #region Commands

        /// <summary>
        /// The parameter is parsed through ToString, so true or "True" gives true; anything
        /// unparsable leaves IsOfflineMode unchanged. The list is saved only when a sync date
        /// exists, so a toggle made before the first sync is not persisted. Exceptions are
        /// swallowed.
        /// </summary>
        private void OfflineModeChangedCommandExecute(object parameter)
        {
            try
            {
                if (Boolean.TryParse(parameter?.ToString() ?? string.Empty, out bool result))
                {
                    OfflineItemsList.IsOfflineMode = result;
                    OnPropertyChanged("OfflineItemsList");
                }
                if (OfflineItemsList.LastSyncDate != null)
                {
                    AppDomainUtils.ApplicationData.SerializeXml(OfflineItemsList, Path.Combine(_helpFilesPath, "Help.xml"));
                }
            }
            catch
            {
            }

        }
        /// <summary>
        /// Runs on a thread-pool task. It fetches the online list, rewrites each item's content to
        /// use images under _imagesPath, marks the result offline, publishes it and saves Help.xml.
        /// IsSyncModeOn is true while the work runs and false afterwards, whether it succeeded or
        /// threw.
        /// </summary>
        private async Task SyncOfflineContentCommandExecute() => await Task.Run(() =>
       {
           try
           {
               IsSyncModeOn = true;
               HelpItemsList result = new HelpProvider().GetHelpOnlineContent();
               foreach (var helpItem in result.Items)
               {
                   helpItem.Content = new HelpProvider().ChangeToOfflineImages(helpItem.Content, _imagesPath);
               }
               result.IsOfflineMode = true;
               OfflineItemsList = result;

               IsOfflineModeEnabled = true;
               SerializationUtils.Serializer.SerializeXml(OfflineItemsList, Path.Combine(_helpFilesPath, "Help.xml"));

           }
           catch
           {
               IsSyncModeOn = false;
           }

           IsSyncModeOn = false;

       });
        #endregion
        /// <summary>
        /// Returns the input path even when creation failed, because the exception is swallowed.
        /// </summary>
        private static string CreateFolderIfNotExist(string path)
        {
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch
            {
            }

            return path;
        }
        /// <summary>
        /// The offline page is built from the stored list and local help files, the online page
        /// from the key alone; both receive the local DefaultHelpPage.png path.
        /// </summary>
        private string HelpPageContent(string key)
        {
            var provider = new HelpProvider();
            if (OfflineItemsList.IsOfflineMode)
            {
                return provider.GetHelpOfflinePageSource(OfflineItemsList, key, _helpFilesPath, Path.Combine(_imagesPath, "DefaultHelpPage.png"));
            }
            return provider.GetHelpOnlinePageSource(key, Path.Combine(_imagesPath, "DefaultHelpPage.png"));

        }
        /// <summary>
        /// Creates Tools 4 Revit, Help Files and Images under the roaming folder, seeds Help.xml
        /// with a null sync date, and copies the embedded default page image when it is absent.
        /// Exceptions are swallowed, so a failure part way leaves the later paths unassigned.
        /// </summary>
        private void LoadFoldersStructure()
        {
            try
            {
                var t4rPath = Path.Combine(_applicationDataFolder, _toolsForRevitFolder);
                CreateFolderIfNotExist(t4rPath);

                _helpFilesPath = Path.Combine(t4rPath, _helpFilesFolder);
                CreateFolderIfNotExist(_helpFilesPath);

                _imagesPath = Path.Combine(_helpFilesPath, _imagesFolder);
                CreateFolderIfNotExist(_imagesPath);

                if (!File.Exists(Path.Combine(_helpFilesPath, "Help.xml")))
                {
                    AppDomainUtils.ApplicationData.SerializeXml(new HelpItemsList { LastSyncDate = null }, Path.Combine(_helpFilesPath, "Help.xml"));
                    IsOfflineModeEnabled = false;
                }

                if (!File.Exists(Path.Combine(_imagesPath, "DefaultHelpPage.png")))
                {
                    // The resource name must match the embedded resource exactly; if it does not,
                    // the stream is null and the copy throws into the catch below.
                    using (Stream input = Assembly.GetExecutingAssembly().GetManifestResourceStream("DrataRo.CommonControls.Resources.DefaultHelpPage.png"))
                    using (Stream output = new FileStream(Path.Combine(_imagesPath, "DefaultHelpPage.png"), FileMode.Create, FileAccess.Write))
                        input.CopyTo(output);
                }
            }
            catch
            {
            }

        }
        #endregion
    }
}
