using System;
using System.Linq;
using System.Windows.Forms;
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.SmartBrowser.Mui;
using DrataRo.Utilities.AppDomainUtils;

namespace DrataRo.SmartBrowser.DAL.XmlLibraryReaders
{
    /// <summary>
    /// Connects an existing library: the user picks its index file, and the library's folders are
    /// read from the index.
    /// </summary>
    public class LibraryLocationFromLibraryXMLProvider : IExistingLibraryLocationProvider
    {
        private IMessageDialogService _messageService;
        private XmlRootAndExternalFoldersReader _foldersReader;

        public LibraryLocationFromLibraryXMLProvider(IMessageDialogService messageService, XmlRootAndExternalFoldersReader foldersReader)
        {
            _messageService = messageService;
            _foldersReader = foldersReader;
        }

        /// <summary>
        /// The library of the picked index file. Null when the dialog is cancelled, or when the file
        /// is already one of the existing libraries (the user is told so).
        /// </summary>
        public LibraryLocation Provide(LibraryLocationFromLibraryXMLProviderArgs args)
        {
            string path;
            using (var dialog = new OpenFileDialog
            {
                Title = SmartBrowserMui.GetString("labelSelectLibraryFile"),
                Filter = "XML (*.xml)|*.xml",
                InitialDirectory = args?.InitialDir ?? string.Empty
            })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }
                path = dialog.FileName;
            }

            if (args?.ExistingLibraryLocations?.Any(x => string.Equals(x.StorageLocation, path, StringComparison.OrdinalIgnoreCase)) == true)
            {
                _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), SmartBrowserMui.GetString("labelLibraryNameAlreadyExists"));
                return null;
            }

            var folders = _foldersReader.Provide(path);
            return new LibraryLocation(path)
            {
                StorageType = LibraryStorageType.Local,
                FamiliesLocations = folders.RootFolders,
                ExtraFilesLocations = folders.ExternalFolders
            };
        }
    }
}
