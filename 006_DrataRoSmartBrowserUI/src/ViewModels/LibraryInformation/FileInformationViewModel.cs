/*
 * Shows or edits the descriptive information of a library file, wrapping the model that the
 * injected repository loads. The wrapper is built in ViewLoaded, so FileInformation stays null
 * until the view has loaded. In view mode OK only closes the view. In other modes OK stamps a
 * modification time when something changed, accepts the changes and saves through the same
 * repository. Cancel and CanClose share one rule: pending changes must be confirmed before the
 * view closes.
 */
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.SmartBrowser.UI.Wrappers;
using DrataRo.Wpf.UI.Base;
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.Utilities.AppDomainUtils;
using System;
using DrataRo.SmartBrowser.Mui;
using Global = DrataRo.Global;
using DrataRo.Revit.WPFStyles.ValidationBase;

namespace DrataRo.SmartBrowser.UI.ViewModels.LibraryInformation
{
    public class FileInformationViewModel : ViewModelBaseWithUIValidation
    {
        
        private IFactory<IRepositoryWithMaybe<XmlInformation>, string> _fileInformationRepositoryFactory;
        private IMessageDialogService _messageService;

        private XmlInformationWrapper _fileInformation;
        private IRepository<XmlInformation> _fileInfoRepository;
        private Global.FormState _mode;

        public Global.FormState Mode
        {
            get { return _mode; }
            set { SetProperty(ref _mode, value); }
        }

        public XmlInformationWrapper FileInformation
        {
            get { return _fileInformation; }
            set { SetProperty(ref _fileInformation, value); }
        }

        public RelayCommandWithRS OkCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }

        public FileInformationViewModel(IMessageDialogService messageService, IRepository<XmlInformation> fileInfoRepository, Global.FormState mode)
        {
            _messageService = messageService;
            _fileInfoRepository = fileInfoRepository;
            Mode = mode;

            Initialize();
        }

        private void Initialize()
        {
            InitializeCommands();
            
        }

        private void InitializeCommands()
        {
            OkCommand = new RelayCommandWithRS(ExecuteOkCommand, CanExecuteOkCommand);
            CancelCommand = new RelayCommand(ExecuteCancelCommand);
        }

        

        public override void ViewLoaded()
        {
            // Each load builds a fresh wrapper around the repository's current model with the
            // current mode, so edits held by an earlier wrapper are not carried over.
            FileInformation = LoadFileInformation();
            OnPropertyChanged("ViewLoaded");
        }

        private void ExecuteOkCommand(object obj)
        {
            // Nothing is saved when opened in view mode
            if (Mode != Global.FormState.ViewMode)
            {
                // The time is set before AcceptChanges and Save so that the saved model carries
                // it. It uses local time in year-month-day, 24-hour hours:minutes form, and an
                // unchanged wrapper keeps its earlier value.
                if (FileInformation.IsChanged)
                {
                    FileInformation.DateModified = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                }

                FileInformation.AcceptChanges();
                _fileInfoRepository.Save(FileInformation.Model);
            }
                        
            CloseView(true);
        }

        private bool CanExecuteOkCommand(object obj)
        {
            // View mode always allows OK. Other modes need a loaded wrapper with no validation
            // errors, so OK stays disabled until ViewLoaded has run.
            bool result = false;

            if (_mode != Global.FormState.ViewMode)
            {
                if (FileInformation != null)
                    result = !FileInformation.HasErrors;
            }
            else
                result = true;

            return result;
        }

        private void ExecuteCancelCommand(object obj)
        {
            // Cancel goes through the same check as the CanClose override, so answering No to the
            // prompt leaves the view open.
            if (CanClose(null))
            {
                CloseView(false);
            }

            
        }

        public override bool CanClose(object parameter)
        {
            // The prompt appears only for a loaded wrapper with pending changes. A null or
            // unchanged wrapper closes at once.
            if (FileInformation?.IsChanged==true)
            {
                if (_messageService.ShowYesNoDialog(ConfigAppDomain.GetComponentDisplayName(), SmartBrowserMui.GetString("messageDiscardChanges", "Are you sure you want to cancel all changes?"), MessageDialogResult.No) == MessageDialogResult.No)
                    return false;
            }
            return true;
        }

        private XmlInformationWrapper LoadFileInformation()
        {
            return new XmlInformationWrapper (_fileInfoRepository.Load(), _mode);
            
        }
    }
}
