using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.DAL.RfaReaders
{
    /// <summary>
    /// What the options screen hands to the library reader.
    /// </summary>
    public class LibraryReaderArgs
    {
        public LibraryReaderArgs(ReaderMode mode, LibraryLocation lib, string familiesDir, string extraFilesDir,
            BrowserLibrariesConfiguration config, LibraryStatus syncStatus, XmlInformation xmlInfo)
        {
            Mode = mode;
            Lib = lib;
            FamiliesDir = familiesDir;
            ExtraFilesDir = extraFilesDir;
            Config = config;
            SyncStatus = syncStatus;
            XmlInfo = xmlInfo;
        }

        /// <summary>
        /// New, AddFolders, AddInformation, Sync or Cloud.
        /// </summary>
        public ReaderMode Mode { get; private set; }

        /// <summary>
        /// The library.
        /// </summary>
        public LibraryLocation Lib { get; private set; }

        /// <summary>
        /// The families folder of this run.
        /// </summary>
        public string FamiliesDir { get; private set; }

        /// <summary>
        /// The folder of previews and 3-D files.
        /// </summary>
        public string ExtraFilesDir { get; private set; }

        /// <summary>
        /// The browser settings.
        /// </summary>
        public BrowserLibrariesConfiguration Config { get; private set; }

        /// <summary>
        /// The library's state before the run.
        /// </summary>
        public LibraryStatus SyncStatus { get; private set; }

        /// <summary>
        /// The library information; asked for when null.
        /// </summary>
        public XmlInformation XmlInfo { get; private set; }
    }
}
