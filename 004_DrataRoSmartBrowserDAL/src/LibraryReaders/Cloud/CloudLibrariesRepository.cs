using DrataRo.Repository.Repositories;
using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.SmartBrowser.Common.Cloud.Clients;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.Utilities.AppDomainUtils.Config;

namespace DrataRo.SmartBrowser.DAL.LibraryReaders.Cloud
{
    /// <summary>
    /// Migration object that matches interface and can be used instead of xml repository
    /// Created so we can use current browser source code w/o modifications
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CloudLibrariesRepository<T> : IRepository<T> where T : BrowserLibrariesConfiguration
    {
        private CloudReader _cloudReader;

        public RepositoryMode Mode { get; set; }

        public CloudLibrariesRepository()
        {
            _cloudReader = new CloudReader();
        }

        /// <summary>
        /// Nothing is persisted. Delete and Save always report false.
        /// </summary>
        public bool Delete()
        {
            return false;
        }

        /// <summary>
        /// Always returns a new empty configuration. The cast succeeds only when T is exactly
        /// BrowserLibrariesConfiguration; a derived T throws InvalidCastException.
        /// </summary>
        public T Load()
        {
            return (T)(object)new BrowserLibrariesConfiguration();
        }

        public bool Save(T item)
        {
            return false;
        }
    }
}
