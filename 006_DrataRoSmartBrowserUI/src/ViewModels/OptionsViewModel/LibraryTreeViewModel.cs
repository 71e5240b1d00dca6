/*
 * Builds the library tree shown in options: a Local node from the non-cloud libraries in the main
 * settings and a Cloud node from the cloud ones. Each node is added only when its list has
 * entries, and company libraries count toward the Local check. Once built, it marks the active
 * library as selected, or makes the first library active if none is. SetActiveLibraryLocation
 * carries a selection to OptionsMainViewModel: it sets the cloud flag and name, swaps the active
 * library, reloads its information and copies back the sync status.
 */
using DrataRo.SmartBrowser.DAL.LibraryReaders.Cloud;
using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.SmartBrowser.Mui;
using DrataRo.SmartBrowser.UI.Common;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public class LibraryTreeViewModel : INavigationViewModel
    {
        private CloudReader _cloudReader = new CloudReader();
        private CompanyLibraryRepositoryViewModel _companyVm;
        private OptionsMainViewModel _optionsMainVm;
        /// <summary>
        /// A public field built over this instance's own CloudReader.
        /// </summary>
        public BucketFilter BucketFilter;
        private ObservableCollection<StorageLoacationViewModel> _storageLocations;

        public OptionsMainViewModel OptionsMainVm
        {
            get { return _optionsMainVm; }
            set { SetProperty(ref _optionsMainVm, value); }
        }

        public LibraryTreeViewModel(OptionsMainViewModel optionsMainVM, CompanyLibraryRepositoryViewModel companyVm = null)
        {
            _companyVm = companyVm;
            _optionsMainVm = optionsMainVM;
            BucketFilter = new BucketFilter(_cloudReader);
            GetStorageLocations();
        }
        public ObservableCollection<StorageLoacationViewModel> StorageLocations
        {
            get { return _storageLocations; }
            set { SetProperty(ref _storageLocations, value); }
        }

        public void GetStorageLocations()
        {
            StorageLocations = new ObservableCollection<StorageLoacationViewModel>();
            // localNode is built from this list before company libraries are appended to it, yet
            // the emptiness check below counts both. Example: no local libraries and two new
            // company libraries give a count of 2, so the Local node is still added.
            var localLibs = _optionsMainVm.Settings.AvailableLibraries.Where(x => x.StorageType != LibraryStorageType.Cloud).ToList();
            StorageLoacationViewModel localNode = new StorageLoacationViewModel(SmartBrowserMui.GetString("Local", "Local"), localLibs);
            var companyLibs = GetCompanyStorageLocations(localLibs);
            localLibs.AddRange(companyLibs);
            var cloudLibs = _optionsMainVm.Settings.AvailableLibraries.Where(x => x.StorageType == LibraryStorageType.Cloud).ToList();
            StorageLoacationViewModel cloudNode = new StorageLoacationViewModel(SmartBrowserMui.GetString("Cloud", "Cloud"), cloudLibs);
            if (localLibs.Count != 0)
            {
                StorageLocations.Add(localNode);
            }
            if (cloudLibs.Count != 0)
            {
                StorageLocations.Add(cloudNode);
            }
            SetSelectedNode();
        }
        /// <summary>
        /// With an active library, every library in every node whose ID equals its ID is flagged as
        /// selected. With none active, the first library of the first node becomes both selected
        /// and active. An empty tree, or an empty first node, leaves both untouched.
        /// </summary>
        private void SetSelectedNode()
        {
            if (_optionsMainVm.ActiveLibraryLocation != null)
            {
                foreach (var item in StorageLocations)
                {
                    foreach (var lib in item.LibraryLocations)
                    {
                        if (lib.ID == _optionsMainVm.ActiveLibraryLocation.ID)
                        {
                            lib.IsSelected = true;
                        }
                    }
                }
            }
            else if (StorageLocations.Count > 0 && StorageLocations[0].LibraryLocations.Count > 0)
            {
                StorageLocations[0].LibraryLocations[0].IsSelected = true;
                SetActiveLibraryLocation(StorageLocations[0].LibraryLocations[0]);
            }
        }
        public void SetActiveLibraryLocation(LibraryLocation selectedLibrary)
        {
            _optionsMainVm.IsCloud = selectedLibrary.StorageType == LibraryStorageType.Cloud;
            _optionsMainVm.StorageLibraryNameText = selectedLibrary.StorageName;
            // CheckForUpdate runs only when the chosen library is already the active one, that is,
            // when the same ID is picked again.
            if (_optionsMainVm?.ActiveLibraryLocation?.ID == selectedLibrary.ID)
            {
                _optionsMainVm.CheckForUpdate();
            }
            _optionsMainVm.ActiveLibraryLocation = selectedLibrary;
            // The new active location is loaded with View form state and FolderShared repository
            // mode.
            _optionsMainVm.GetLibraryInformation(new DAL.XmlInformationReaders.XmlInformationProviderArgs(_optionsMainVm.ActiveLibraryLocation.StorageLocation, Global.FormState.View, Repository.Repositories.RepositoryMode.FolderShared));
            // This is read after GetLibraryInformation returns, so the library takes whatever
            // status the main view model holds at that point.
            selectedLibrary.LibrarySynchronizationStatus = _optionsMainVm.LibrarySynchronizationStatus;
        }

        /// <summary>
        /// Returns the company libraries not already present locally, where a duplicate has the
        /// same StorageName and StorageLocation. ViewLoaded runs before Settings is read. Without a
        /// company view model, the result is empty.
        /// </summary>
        private List<LibraryLocation> GetCompanyStorageLocations(List<LibraryLocation> localLibs)
        {
            List<LibraryLocation> companyLibs = new List<LibraryLocation>();
            if (_companyVm != null)
            {
                _companyVm.ViewLoaded();
                companyLibs = _companyVm.Settings.AvailableLibraries.ToList();
                // Walking backwards keeps RemoveAt from shifting items not yet visited. Example:
                // [A, B, C] with B local removes index 1 and leaves [A, C].
                for (int i = companyLibs.Count - 1; i >= 0; i--)
                {
                    if (localLibs.Any(x => x.StorageName == companyLibs[i].StorageName && x.StorageLocation == companyLibs[i].StorageLocation))
                    {
                        companyLibs.RemoveAt(i);
                    }
                }
            }
            return companyLibs;
        }
    }
}
