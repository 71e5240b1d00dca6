using DrataRo.Revit.WPFStyles.Base;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Prism.Commands;
using System.Windows.Threading;
using System.Reflection;
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.SmartBrowser.Mui;
using DrataRo.Revit.SmartBrowser.XMLDataClases;
using DrataRo.Utilities.AppDomainUtils;
using DrataRo.Revit.SmartBrowser.ModifyManager;
using Prism.Events;
using DrataRo.SmartBrowser.UI.ViewModels.Events;
using DrataRo.SmartBrowser.DAL.LibraryDeleter.Interface;
using DrataRo.SmartBrowser.Common.Cloud.Events;
using DrataRo.SmartBrowser.DAL.LibraryDeleter.DeleteController;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    /// <summary>
    /// Deletes parts of the current library: main XML, modification files, PNG and DWF previews.
    /// </summary>
    public class DeleteLibraryViewModel : ISideOptionsViewModel
    {
        private IMessageDialogService _messageService;
        private bool _deleteMainXML;
        private bool _deleteModification;
        private bool _deletePNG;
        private bool _deleteDWF;
        private bool _deleteAllElements;
        private bool _eabledOnFree = true;
        private OptionsMainViewModel _optionsMainVm;
        private IEventAggregator _eventAggregator;
        private SelectItemVM _selectItemVm;
        private SavedJobsData _savedJobsData;

        private ILibraryDeleteController _libraryDeleteController;

        private int _allCount;

        private int _successCount;

        /// <summary>
        /// Get or set the delete main XML.
        /// </summary>
        public bool DeleteMainXML
        {
            get { return _deleteMainXML; }
            set { SetProperty(ref _deleteMainXML, value); }
        }

        /// <summary>
        /// Get or set the delete modification.
        /// </summary>
        public bool DeleteModification
        {
            get { return _deleteModification; }
            set { SetProperty(ref _deleteModification, value); }
        }

        /// <summary>
        /// Get or set the delete PNG.
        /// </summary>
        public bool DeletePNG
        {
            get { return _deletePNG; }
            set { SetProperty(ref _deletePNG, value); }
        }

        /// <summary>
        /// Get or set the delete DWF.
        /// </summary>
        public bool DeleteDWF
        {
            get { return _deleteDWF; }
            set { SetProperty(ref _deleteDWF, value); }
        }

        /// <summary>
        /// Get or set the delete all elements.
        /// </summary>
        public bool DeleteAllElements
        {
            get { return _deleteAllElements; }
            set { SetProperty(ref _deleteAllElements, value); }
        }

        /// <summary>
        /// Get or set the main options view model.
        /// </summary>
        public OptionsMainViewModel OptionsMainVm
        {
            get { return _optionsMainVm; }
            set { SetProperty(ref _optionsMainVm, value); }
        }

        /// <summary>
        /// Select item view model
        /// </summary>
        public SelectItemVM SelectItemVm
        {
            get { return _selectItemVm; }
            set { SetProperty(ref _selectItemVm, value); }
        }

        /// <summary>
        /// Saved jobs data
        /// </summary>
        public SavedJobsData SavedJobsData
        {
            get { return _savedJobsData; }
            set { SetProperty(ref _savedJobsData, value); }
        }

        public bool EabledOnFree
        {
            get { return _eabledOnFree; }
            set { SetProperty(ref _eabledOnFree, value); }
        }

        /// <summary>
        /// Get the close command.
        /// </summary>
        public RelayCommand CloseCommand { get; private set; }

        /// <summary>
        /// Get the delete command.
        /// </summary>
        public RelayCommand DeleteCommand { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteLibraryViewModel"/> class.
        /// </summary>
        /// <param name="optionsMainVM">Options view model</param>
        /// <param name="messageService">Message dialog service</param>
        public DeleteLibraryViewModel(OptionsMainViewModel optionsMainVM, IEventAggregator eventAggregator,
            IMessageDialogService messageService, SelectItemVM selectItemVm, SavedJobsData savedJobsData)
        {
            _optionsMainVm = optionsMainVM;
            _eventAggregator = eventAggregator;
            _messageService = messageService;
            _selectItemVm = selectItemVm;
            _savedJobsData = savedJobsData;
            _libraryDeleteController = new LibraryDeleteController(messageService, selectItemVm, savedJobsData);

            // For the Revit browser type, the options bound to EabledOnFree are turned off.
            if (_optionsMainVm.BrowserType == Models.SmartBrowserType.Revit)
            {
                EabledOnFree = false;
            }

            CloseCommand = new RelayCommand(ExecuteCloseCommand);
            DeleteCommand = new RelayCommand(ExecuteDeleteCommand);
        }

        /// <summary>
        /// Close command execute method.
        /// </summary>
        /// <param name="obj">Parameter</param>
        private void ExecuteCloseCommand(object obj)
        {
            _eventAggregator.GetEvent<BackToMainEvent>().Publish();
        }

        /// <summary>
        /// Delete command execute method.
        /// </summary>
        /// <param name="obj">Parameter</param>
        private void ExecuteDeleteCommand(object obj)
        {
            // The library XML path is the storage folder plus the library name plus ".xml"; a local
            // library in the list keeps its own file, whose name no longer follows the library
            // name once the library was renamed. Saved jobs are kept by that file name.
            string xmlPath = !OptionsMainVm.IsCloud && OptionsMainVm.ActiveLibraryLocation != null
                ? OptionsMainVm.ActiveLibraryLocation.StorageLocation
                : Path.Combine(OptionsMainVm.StorageLibraryLocationText, OptionsMainVm.StorageLibraryNameText + ".xml");
            string libraryFileName = Path.GetFileNameWithoutExtension(xmlPath);
            // Each selected option is confirmed in its own dialog with No as the default, in this
            // order: XML, modifications, PNG, DWF. Declining one does not skip the later ones.
            if (DeleteMainXML)
            {
                if (_messageService.ShowYesNoDialog(ConfigAppDomain.GetComponentDisplayName(),
                    string.Format(SmartBrowserMui.GetString("messageAreYouSureWantToDeleteXmlFilePermanently"), libraryFileName + ".xml"), MessageDialogResult.No) == MessageDialogResult.Yes)
                {
                    try
                    {
                        // Success is judged by a file that was there and is gone; a missing or
                        // locked file is reported as not deleted.
                        bool existed = System.IO.File.Exists(xmlPath);
                        System.IO.File.Delete(xmlPath);
                        if (existed && !System.IO.File.Exists(xmlPath))
                        {
                            _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                            string.Format(SmartBrowserMui.GetString("messageSuccessfullyDeletedLibrary"), OptionsMainVm.StorageLibraryNameText), MessageDialogResult.OK);
                            // The bucket list is refreshed only after the XML is actually deleted.
                            _eventAggregator.GetEvent<BucketsListViewEvent>().Publish();
                        }
                        else
                        {
                            _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                                string.Format(SmartBrowserMui.GetString("messageFailedToDeleteFile"), xmlPath), MessageDialogResult.OK);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                            string.Format(SmartBrowserMui.GetString("messageUnexpectedError"), ex.ToString()), MessageDialogResult.OK);
                    }
                }
                // Each checkbox is cleared once handled, whatever the answer, so a repeat click
                // does not ask again.
                DeleteMainXML = false;
            }

            if (DeleteModification)
            {
                if (_messageService.ShowYesNoDialog(ConfigAppDomain.GetComponentDisplayName(),
                    string.Format(SmartBrowserMui.GetString("messageAreYouSureWantToDeleteAllLibraryModificationFiles"), OptionsMainVm.StorageLibraryNameText), MessageDialogResult.No) == MessageDialogResult.Yes)
                {
                    // DeleteAllElements decides between all elements and a subset, as interpreted
                    // by the delete controller.
                    _libraryDeleteController.DeleteModificationFiles(libraryFileName, DeleteAllElements);
                }
                DeleteModification = false;
            }

            if (DeletePNG)
            {
                if (_messageService.ShowYesNoDialog(ConfigAppDomain.GetComponentDisplayName(),
                    SmartBrowserMui.GetString("messageAreYouSureToDeleteAllPNGFileFromPath"), MessageDialogResult.No) == MessageDialogResult.Yes)
                {
                    // PNG and DWF deletion work on the extra-files folder, with the currently
                    // filtered families passed along.
                    _libraryDeleteController.DeletePNGFiles(OptionsMainVm.ExtraFilesLocationText, DeleteAllElements, OptionsMainVm.FamilyListViewModel.FilteredFamilies);
                }
                // The success counter is reset after PNG and after DWF handling, whether or not
                // files were deleted.
                _successCount = 0;
                DeletePNG = false;
            }

            if (DeleteDWF)
            {
                if (_messageService.ShowYesNoDialog(ConfigAppDomain.GetComponentDisplayName(),
                    SmartBrowserMui.GetString("messageAreYouSureToDeleteAllDWFFileFromPath"), MessageDialogResult.No) == MessageDialogResult.Yes)
                {
                    _libraryDeleteController.DeleteDWFFiles(OptionsMainVm.ExtraFilesLocationText, DeleteAllElements, OptionsMainVm.FamilyListViewModel.FilteredFamilies);
                }
                _successCount = 0;
                DeleteDWF = false;
            }
        }
    }
}
