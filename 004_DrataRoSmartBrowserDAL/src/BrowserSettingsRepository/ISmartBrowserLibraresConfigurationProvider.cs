using DrataRo.SmartBrowser.Models.BrowserSettings;

namespace DrataRo.SmartBrowser.DAL.BrowserSettingsRepository
{
    /// <summary>
    /// The libraries the browser offers and its active library, for the browser screen (006), which
    /// cannot name the business logic's provider.
    /// </summary>
    public interface ISmartBrowserLibraresConfigurationProvider
    {
        /// <summary>
        /// The configured libraries.
        /// </summary>
        BrowserLibrariesConfiguration Provide();

        /// <summary>
        /// Makes the library the active one.
        /// </summary>
        void SetActive(LibraryLocation lib);
    }
}
