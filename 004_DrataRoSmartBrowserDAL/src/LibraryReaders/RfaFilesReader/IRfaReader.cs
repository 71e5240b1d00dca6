namespace DrataRo.SmartBrowser.DAL.LibraryReaders.RfaFilesReader
{
    /// <summary>
    /// Reads family files into a library's index.
    /// </summary>
    public interface IRfaReader
    {
        /// <summary>
        /// Reads as the arguments say and tells how it went.
        /// </summary>
        RfaReaderResult Provide(RfaReaderArgs args);
    }
}
