namespace DrataRo.SmartBrowser.Models
{
    /// <summary>
    /// Build-wide facts of the browser.
    /// </summary>
    public static class Core
    {
        /// <summary>
        /// The edition this build of the browser is: the dockable family browser.
        /// </summary>
        public static SmartBrowserType SmartBrowserVersion { get; } = SmartBrowserType.SbBrowser;
    }
}
