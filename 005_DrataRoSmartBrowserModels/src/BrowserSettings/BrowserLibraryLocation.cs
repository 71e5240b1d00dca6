namespace DrataRo.SmartBrowser.Models.BrowserSettings
{
    /// <summary>
    /// The stored choice of library list (XMLDataLocationFile.xml).
    /// </summary>
    public class BrowserLibraryLocation
    {
        public BrowserLibraryType BrowserLibraryType { get; set; }
    }
}
