using DrataRo.SmartBrowser.Models;

namespace DrataRo.SmartBrowser.DAL.XmlLibraryStatusProviders
{
    /// <summary>
    /// Tells how a library's files differ from its index.
    /// </summary>
    public interface IXmlLibrarySynchronizationStatusProvider
    {
        /// <summary>
        /// The library's state, None when in step.
        /// </summary>
        LibraryStatus Provide(LibraryStatusProviderArgs args);

        /// <summary>
        /// Forgets the states found so far.
        /// </summary>
        void ResetCache();
    }
}
