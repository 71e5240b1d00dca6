/*
 * Edits the information of the active library through OptionsMainVm.LibraryInformationVm and saves
 * it with OptionsMainVm.SaveLibraryInformation, passing the active library's storage location and
 * the Edit form state. For a cloud library, Apply first checks that the name is not empty and is
 * not taken by another bucket in the same workspace. A failed check shows a dialog and returns
 * without saving. Picking a picture writes its path into both the library information and its view
 * model. Close only publishes BackToMainEvent.
 */
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.Revit.WPFStyles.Base;
using DrataRo.SmartBrowser.Common.Cloud.Utilities;
using DrataRo.SmartBrowser.DAL.XmlInformationReaders;
using DrataRo.SmartBrowser.Mui;
using DrataRo.Utilities.AppDomainUtils;
using Prism.Events;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using DrataRo.SmartBrowser.UI.ViewModels.Events;
using Path = System.IO.Path;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public class EditLibraryInfoViewModel : ISideOptionsViewModel
    {
        private OptionsMainViewModel _optionsMainVm;
        private IMessageDialogService _messageService;
        private IEventAggregator _eventAggregator;

        public OptionsMainViewModel OptionsMainVm
        {
            get { return _optionsMainVm; }
            set { SetProperty(ref _optionsMainVm, value); }
        }

        public IMessageDialogService MessageService
        {
            get { return _messageService; }
            set { SetProperty(ref _messageService, value); }
        }


        public RelayCommand CloseCommand { get; private set; }
        public RelayCommand ApplyCommand { get; private set; }
        public RelayCommand PictureSelectionCommand { get; private set; }

        public EditLibraryInfoViewModel(OptionsMainViewModel optionsMainVM, IEventAggregator eventAggregator, IMessageDialogService messageService)
        {
            _optionsMainVm = optionsMainVM;
            _messageService = messageService;
            _eventAggregator = eventAggregator;

            CloseCommand = new RelayCommand(ExecuteCloseCommand);
            ApplyCommand = new RelayCommand(ExecuteApplyCommand);
            PictureSelectionCommand = new RelayCommand(ExecutePictureSelectionCommand);
        }

        private void ExecuteCloseCommand(object obj)
        {
            _eventAggregator.GetEvent<BackToMainEvent>().Publish();
        }

        private void ExecuteApplyCommand(object obj)
        {
            // Local libraries skip both name checks and go straight to saving.
            if (_optionsMainVm.IsCloud)
            {
                if (string.IsNullOrEmpty(_optionsMainVm.LibraryInformationVm.StorageName))
                {
                    _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                    SmartBrowserMui.GetString("labelLibraryNameCannotBeEmpty"), MessageDialogResult.OK);
                    return;
                }
                else if (_optionsMainVm.IsCloud && BucketUtility.GetBucketsByName(_optionsMainVm.LibraryInformationVm.StorageName, _optionsMainVm.ActiveLibraryLocation.WorkspaceId).Count() > 0 && 
                    _optionsMainVm.ActiveLibraryLocation.StorageName != _optionsMainVm.LibraryInformationVm.StorageName)
                {
                    // Example: renaming a cloud library from A to B when the workspace already has
                    // a bucket named B gives a count above zero and unequal names, so this message
                    // shows. Keeping the name A passes, because the names-equal condition lets an
                    // unchanged name through.
                    _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                    SmartBrowserMui.GetString("labelLibraryNameAlreadyExists"), MessageDialogResult.OK);
                    return;
                }
            }
            // Reached for every local library and for cloud libraries that pass the checks;
            // ActiveLibraryLocation must not be null here.
            _optionsMainVm.SaveLibraryInformation(new XmlInformationProviderArgs(_optionsMainVm.ActiveLibraryLocation.StorageLocation, Global.FormState.Edit));
            // Raises PropertyChanged with the name "ExecuteApplyCommand" after each save, for
            // listeners that watch that name.
            this.OnPropertyChanged("ExecuteApplyCommand");
        }

        private void ExecutePictureSelectionCommand(object obj)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Multiselect = false;
            // Only .jpg and .png files are offered; with Multiselect off, FileName is the single
            // chosen path.
            dialog.Filter = "Image files |*.jpg;*.png";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Both objects get the same path so the stored information and the bound view
                // model agree; a cancelled dialog changes neither.
                _optionsMainVm.LibInformation.Image = dialog.FileName;
                _optionsMainVm.LibraryInformationVm.Image = dialog.FileName;
            }
        }
    }
}
