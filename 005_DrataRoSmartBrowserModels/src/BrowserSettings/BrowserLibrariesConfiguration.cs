using System.Collections.Generic;

namespace DrataRo.SmartBrowser.Models.BrowserSettings
{
    /// <summary>
    /// The libraries a browser knows, which one is active, and the synchronization options. Stored
    /// as XML; a new configuration has an empty library list.
    /// </summary>
    public class BrowserLibrariesConfiguration
    {
        public List<LibraryLocation> AvailableLibraries { get; set; } = new List<LibraryLocation>();

        public string ActiveLibraryID { get; set; }

        public bool UpdateThumbnailsOnSynchronization { get; set; }

        public bool Create3DDwfOnSynchronization { get; set; }

        /// <summary>
        /// Whether a new library also writes a 3-D DWFx of each family.
        /// </summary>
        public bool Create3DDwf { get; set; }

        public bool DeleteBackupsOnSynchronization { get; set; }

        /// <summary>
        /// The library whose ID is ActiveLibraryID, or null when none matches.
        /// </summary>
        public LibraryLocation ActiveLibrary()
        {
            return AvailableLibraries?.Find(l => l.ID == ActiveLibraryID);
        }
    }
}
