using DrataRo.SmartBrowser.Models.BrowserSettings;

namespace DrataRo.SmartBrowser.DAL.XmlLibraryReaders
{
    /// <summary>
    /// Lets the user pick an existing library.
    /// </summary>
    public interface IExistingLibraryLocationProvider
    {
        /// <summary>
        /// The picked library, or null when nothing was picked.
        /// </summary>
        LibraryLocation Provide(LibraryLocationFromLibraryXMLProviderArgs args);
    }
}
