/*
 * Arguments for the synchronization status check: the library to inspect and whether to refresh
 * cached results, false by default.
 */
using DrataRo.SmartBrowser.Models.BrowserSettings;

namespace DrataRo.SmartBrowser.DAL.XmlLibraryStatusProviders
{
    public class LibraryStatusProviderArgs
    {
        public LibraryLocation Lib { get; private set; }

        public bool Reset { get; private set; }

        public LibraryStatusProviderArgs(LibraryLocation lib, bool reset = false)
        {
            Lib = lib;
            Reset = reset;
        }
    }
}
