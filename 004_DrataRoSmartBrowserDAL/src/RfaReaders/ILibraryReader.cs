using DrataRo.SmartBrowser.DAL.LibraryReaders.RfaFilesReader;

namespace DrataRo.SmartBrowser.DAL.RfaReaders
{
    /// <summary>
    /// Creates, extends, synchronizes or connects a library as the reader mode says.
    /// </summary>
    public interface ILibraryReader
    {
        /// <summary>
        /// Runs the reader of the mode and tells how it went.
        /// </summary>
        RfaReaderResult Provide(LibraryReaderArgs args);
    }
}
