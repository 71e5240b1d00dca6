using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.DAL.LibraryReaders.RfaFilesReader
{
    /// <summary>
    /// What a family reader works on: the library, the folder the user gave for families and for
    /// previews, the browser settings, the library's synchronization state and its information.
    /// </summary>
    public class RfaReaderArgs
    {
        /// <summary>
        /// The library whose index is read and written.
        /// </summary>
        public LibraryLocation LibLocation { get; set; }

        /// <summary>
        /// The families folder of this run.
        /// </summary>
        public string FamiliesDir { get; set; }

        /// <summary>
        /// The folder previews and 3-D files are written to.
        /// </summary>
        public string ExtraFilesDirectory { get; set; }

        /// <summary>
        /// The browser settings (3-D files, backups, thumbnails).
        /// </summary>
        public BrowserLibrariesConfiguration Config { get; set; }

        /// <summary>
        /// The library's state before the run; Schedule means no dialogs.
        /// </summary>
        public LibraryStatus LibrarySynchronizationStatus { get; set; }

        /// <summary>
        /// The library information written into the index.
        /// </summary>
        public XmlInformation XmlInfo { get; set; }
    }
}
