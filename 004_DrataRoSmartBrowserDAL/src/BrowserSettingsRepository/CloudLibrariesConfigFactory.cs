/*
 * Supplies the cloud library configuration repository, whose Load returns a fresh empty
 * BrowserLibrariesConfiguration and whose Save and Delete return false.
 */
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.SmartBrowser.DAL.LibraryReaders.Cloud;
using DrataRo.SmartBrowser.Models.BrowserSettings;

namespace DrataRo.SmartBrowser.DAL.BrowserSettingsRepository
{
    public class CloudLibrariesConfigFactory : IFactory<IRepository<BrowserLibrariesConfiguration>>
    {
        public IRepository<BrowserLibrariesConfiguration> Construct()
        {            
            // A new repository, each with its own CloudReader, is made on every call.
            return new CloudLibrariesRepository<BrowserLibrariesConfiguration>();
        }
    }
}
