/*
 * Works out which libraries configuration the smart browser uses and records which library is
 * active. GetSettingsRepository picks the local or company repository, depending on the browser
 * type, Core.SmartBrowserVersion and the library type loaded from the library-type repository.
 * Provide loads from that repository and, when a cloud repository is set, merges in cloud
 * libraries. SetActive goes through Provide and saves back to the same chosen repository.
 */
using System.Linq;

using DrataRo.Common.ValueProviders.Interfaces;
using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.SmartBrowser.DAL.BrowserSettingsRepository;
using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.Utilities;

namespace DrataRo.SmartBrowser.BusinessLogic.SmartBrowserViewModelsProviders
{
    public class SmartBrowserLibraresConfigurationProvider : ISmartBrowserLibraresConfigurationProvider
    {
        #region Private Members

        /// <summary>
        /// Type of the browser
        /// </summary>
        private SmartBrowserType _browserType;

        /// <summary>
        /// Repository of the Library types
        /// </summary>
        private IRepository<BrowserLibraryLocation> _libraryTypeRepository;

        /// <summary>
        /// Local repository
        /// </summary>
        private IRepository<BrowserLibrariesConfiguration> _localRepository;

        /// <summary>
        /// Company repository
        /// </summary>
        private IRepository<BrowserLibrariesConfiguration> _companyRepository;

        /// <summary>
        /// Cloud repository
        /// </summary>
        private IRepository<BrowserLibrariesConfiguration> _cloudRepository;
        #endregion Private Members

        #region Public Properties
      

        /// <summary>
        /// Local Repository
        /// </summary>
        public IRepository<BrowserLibrariesConfiguration> LocalRepository { get => _localRepository; set => _localRepository = value; }

        /// <summary>
        /// Company Repository
        /// </summary>
        public IRepository<BrowserLibrariesConfiguration> CompanyRepository { get => _companyRepository; set => _companyRepository = value; }

        /// <summary>
        /// Cloud repository
        /// </summary>
        public IRepository<BrowserLibrariesConfiguration> CloudRepository { get => _cloudRepository; set => _cloudRepository = value; }
        #endregion
        /// <summary>
        /// The cloud repository defaults to null, which turns off the cloud merge in Provide; the
        /// public properties can swap the repositories after construction.
        /// </summary>
        public SmartBrowserLibraresConfigurationProvider(
            SmartBrowserType browserType,
            IRepository<BrowserLibraryLocation> libraryTypeRepository,
            IRepository<BrowserLibrariesConfiguration> localRepository,
            IRepository<BrowserLibrariesConfiguration> companyRepository,
            IRepository<BrowserLibrariesConfiguration> cloudRepository=null)
        {
            _browserType = browserType;
            _libraryTypeRepository = libraryTypeRepository;
            _localRepository = localRepository;
            _companyRepository = companyRepository;
            _cloudRepository = cloudRepository;
        }
        /// <summary>
        /// Get available libraries for the SmartBrowser based on the library type definition
        /// </summary>
        /// <returns></returns>
        public BrowserLibrariesConfiguration Provide()
        {

            BrowserLibrariesConfiguration userLibraries;
            // Loads a fresh configuration from the repository chosen at this moment, so a change
            // in the stored library type takes effect on the next call.
            userLibraries = GetSettingsRepository().Load();

            //Cloud libraries loaded only when a cloud repository is set
            if (CloudRepository != null)
            {
                //Remove the empty cloud libraries
                userLibraries.AvailableLibraries.RemoveAll(w => 
                                                                w.StorageType == LibraryStorageType.CloudStorage &&
                                                                w.FamiliesLocations.Count() == 0);
                BrowserLibrariesConfiguration cloudLibraries = CloudRepository.Load();
                // Cloud libraries are added only if their ID is not already present. For example,
                // with user libraries A and an empty cloud library B, B is first removed; cloud
                // libraries B and C are then both added, giving A, B, C.
                userLibraries.AvailableLibraries.AddRange(cloudLibraries.AvailableLibraries.Where(w => !userLibraries.AvailableLibraries.Select(s => s.ID).Contains(w.ID)));
            }
            return userLibraries;
        }

        /// <summary>
        /// Returns the settings repository for the current browser type
        /// </summary>
        /// <returns></returns>
        private IRepository<BrowserLibrariesConfiguration> GetSettingsRepository()
        {
            // Unless the browser type is Local or Family, or Core.SmartBrowserVersion is XYZ, the
            // local repository is always used and the library type is never read.
            if (_browserType != SmartBrowserType.Local && 
                _browserType != SmartBrowserType.Family && 
                Core.SmartBrowserVersion != SmartBrowserType.XYZ)
            {
                return _localRepository;
            }

            // The library type is loaded on every call, so each Provide and SetActive reads it
            // again.
            if (_libraryTypeRepository.Load().BrowserLibraryType == BrowserLibraryType.Company)
            {
                return _companyRepository;
            }

            return _localRepository;
        }

        /// <summary>
        /// Sets the given library as the active library
        /// </summary>
        public void SetActive(LibraryLocation lib)
        {
            // Any exception, from checking the file or from loading or saving, is swallowed, and
            // the active library is then left unchanged.
            try
            {
                if (lib != null)
                {
                    // A library qualifies if its storage location exists as a file or it is
                    // cloud-stored; any other library is ignored without notice.
                    if (lib?.StorageLocation.FileExists() == true || lib?.StorageType == LibraryStorageType.CloudStorage)
                    {
                        //Active Lib
                        BrowserLibrariesConfiguration localSettings = Provide();
                        localSettings.ActiveLibraryID = lib.ID;
                        // The saved configuration is the merged one from Provide, so when a cloud
                        // repository is set, the cloud libraries added there are written into the
                        // local or company settings too.
                        GetSettingsRepository().Save(localSettings);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
