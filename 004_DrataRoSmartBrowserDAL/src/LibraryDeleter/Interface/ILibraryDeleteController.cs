using System.Collections.Generic;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.DAL.LibraryDeleter.Interface
{
    /// <summary>
    /// Deletes the parts of a library: its modification files, previews and 3-D files.
    /// </summary>
    public interface ILibraryDeleteController
    {
        /// <summary>
        /// Deletes the saved modification jobs of the library.
        /// </summary>
        void DeleteModificationFiles(string storageLibName, bool deleteAllElements);

        /// <summary>
        /// Deletes the families' preview images in the folder.
        /// </summary>
        void DeletePNGFiles(string extraFilesLoc, bool deleteAllElements, IEnumerable<oFamily> families);

        /// <summary>
        /// Deletes the families' 3-D files in the folder.
        /// </summary>
        void DeleteDWFFiles(string extraFilesLoc, bool deleteAllElements, IEnumerable<oFamily> families);
    }
}
