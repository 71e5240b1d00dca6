namespace DrataRo.SmartBrowser.Models.BrowserSettings
{
    /// <summary>
    /// Which library list a browser works from: its own (Browser), the inserter's, or the company's.
    /// </summary>
    public enum BrowserLibraryType
    {
        Browser,
        Inserter,
        Company
    }
}
